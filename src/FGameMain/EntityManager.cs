/*
 * Registers itself with MainManager as a BaseManager, and keeps every added entity in a list for
 * ordered ticking and in a dictionary keyed by ID for lookup. Update and LateUpdate skip entities
 * marked disposed. FixedUpdate collects them and removes them after its loop. Reset and Dispose
 * tear down every entity, and both start IDs at 1 again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FGameMain
{
    public class EntityManager : BaseManager
    {
        private static EntityManager instance;

        public static EntityManager Instance
        {
            get
            {
                // On first access the getter builds and registers the manager. The instance field
                // is set inside OnInit, which runs during registration.
                if (instance == null)
                {
                    AwakeManager();
                }

                return instance;
            }
        }

        private List<Entity> mEntitiesList;
        private Dictionary<int, Entity> mEntitiesDic;
        private int MID;

        private List<Entity> mDisposeEntities;

        private EntityManager()
        {
        }

        public static void AwakeManager()
        {
            if (instance != null)
            {
                return;
            }

            // Registering needs MainManager, which exists only after GameWatch.Initialize.
            if (!GameWatch._initialized)
            {
                GameWatch.Initialize();
            }

            // AddManager calls Init and so OnInit, which sets instance. After this line the
            // Instance getter returns the new manager.
            GameWatch.AddManager(new EntityManager());
        }

        public int GetNewID()
        {
            // Increments before returning, so after OnInit or a Reset the first ID is 1 and 0 is
            // never given out.
            MID++;
            return MID;
        }

        public override void OnInit()
        {
            base.OnInit();

            Debug.Log("对象管理系统加载完成");

            mEntitiesList = new List<Entity>();
            mDisposeEntities = new List<Entity>();
            mEntitiesDic = new Dictionary<int, Entity>();

            MID = 0;
            instance = this;
        }

        public override void OnReset()
        {
            base.OnReset();
            // Removing entries while enumerating the same dictionary would throw, so the loop
            // walks a copy. The list is already cleared, so the list removal in _DoDisposeEntity
            // finds nothing.
            Dictionary<int, Entity> entities = new Dictionary<int, Entity>(mEntitiesDic);
            mEntitiesList.Clear();
            mDisposeEntities.Clear();
            foreach (KeyValuePair<int, Entity> item in entities)
            {
                _DoDisposeEntity(item.Value);
            }

            MID = 0;
        }

        public override void OnDispose()
        {
            base.OnDispose();

            Dictionary<int, Entity> entities = new Dictionary<int, Entity>(mEntitiesDic);
            foreach (KeyValuePair<int, Entity> item in entities)
            {
                _DoDisposeEntity(item.Value);
            }

            MID = 0;
            mEntitiesList = null;
            mDisposeEntities = null;
            mEntitiesDic = null;
            instance = null;
        }

        public override void OnFixedUpdate(float dt)
        {
            base.OnFixedUpdate(dt);

            for (int i = 0; i < mEntitiesList.Count; i++)
            {
                Entity entity = mEntitiesList[i];
                if (!entity.isDispose)
                {
                    entity.FixedUpdate(dt);
                }
                else
                {
                    // Marked entities are gathered rather than removed here, so the list being
                    // looped over does not change.
                    mDisposeEntities.Add(entity);
                }
            }

            if (mDisposeEntities.Count > 0)
            {
                for (int j = 0; j < mDisposeEntities.Count; j++)
                {
                    _DoDisposeEntity(mDisposeEntities[j]);
                }
            }

            mDisposeEntities.Clear();
        }

        public override void OnUpdate(float dt)
        {
            base.OnUpdate(dt);

            for (int i = 0; i < mEntitiesList.Count; i++)
            {
                Entity entity = mEntitiesList[i];
                if (!entity.isDispose)
                {
                    entity.Update(dt);
                }
            }
        }

        public override void OnLateUpdate()
        {
            base.OnLateUpdate();
            for (int i = 0; i < mEntitiesList.Count; i++)
            {
                Entity entity = mEntitiesList[i];
                if (!entity.isDispose)
                {
                    entity.LateUpdate();
                }
            }
        }

        private void _DoDisposeEntity(Entity entity)
        {
            // Calls only the entity's OnDispose hook, then drops it from both collections by its
            // ID and reference.
            entity.OnDispose();
            mEntitiesDic.Remove(entity.ID);
            mEntitiesList.Remove(entity);
        }

        public void AddEntity(Entity entity)
        {
            // Init assigns the ID, so it must come before the dictionary write. Indexer assignment
            // overwrites any entry already held under that ID.
            entity.Init();
            mEntitiesDic[entity.ID] = entity;
            mEntitiesList.Add(entity);
        }

        public Entity GetEntity(int id)
        {
            Entity entity = null;
            // An unknown ID logs an error and returns null.
            if (!mEntitiesDic.TryGetValue(id, out entity))
            {
                Debug.LogError($"不存在ID为{id}的对象");
            }

            return entity;
        }
    }
}
