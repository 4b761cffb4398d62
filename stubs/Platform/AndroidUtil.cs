// Stand-in for the channel SDK's Android helper: the activity handle passed to the SDK.
public class AndroidUtil
{
    public static object acitivity = new object();
}
