using FToolBox;
using UnityEngine;

namespace U3DExtends
{
    /// <summary>
    /// Empty behaviour with no fields or callbacks of its own.
    /// </summary>
    public class ReopenLayoutOnExitGame : MonoBehaviour
    {
    }
}
