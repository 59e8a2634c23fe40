/*
 * Progress record that MainManager.LoadDatas fills with manager counts and the Complete flag,
 * while callers poll it.
 */
namespace FGameMain
{
    public class LoadPress
    {
        public string Title;
        public string Des;

        public float Max;
        public float CurNum;

        public int ManagerCount;
        public int CurManagerNum;

        public int CurIndex;
        public int AllIndex;

        public bool Complete;
    }
}
