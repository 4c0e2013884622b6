// Stand-in for Prime31's plug-in error (Prime31.P31Error): what a failed Facebook login reports.
namespace Prime31
{
    public class P31Error
    {
        public string message;
        public string domain;
        public int code;
    }
}
