namespace TsPlatform
{
    /* The panel the core forms draw on. On Android the activities show the forms and their
       bridge controls take the touches, so MouseDown (X, Y) is only raised by a host that draws the panel itself */
    public class PlatformPanel
    {
        public static TsEvent MouseDown = new TsEvent(2);
    }
}
