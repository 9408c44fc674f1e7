/*
 * Holds a sign-in's return code and the text describing it.
 */
namespace PbdLite
{
    public class LogInResult
    {
        public string DescrReturn;
        public int Return;
    }
}
