/*
 * Keeps the live worlds in creation order, and World.GetLogicCtrl searches them newest first.
 * Matching uses "is T", so a world of a subclass of T also counts as an existing T.
 */
using System.Collections.Generic;

/// <summary>
/// 创建与销毁世界，每种世界最多一个
/// </summary>
public static class WorldManager
{
    internal static readonly List<World> Worlds = new List<World>();

    public static void CreateWorld<T>() where T : World, new()
    {
        if (Worlds.Exists(w => w is T))
        {
            return;
        }

        Worlds.Add(new T());
    }

    public static void DestroyWorld<T>() where T : World
    {
        World world = Worlds.Find(w => w is T);
        if (world == null)
        {
            return;
        }

        world.Destroy();
        Worlds.Remove(world);
    }
}
