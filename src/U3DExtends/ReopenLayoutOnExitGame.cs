/*
 * Empty MonoBehaviour with no fields or methods.
 */
using FToolBox;
using UnityEngine;

namespace U3DExtends
{
    public class ReopenLayoutOnExitGame : MonoBehaviour
    {
    }
}
