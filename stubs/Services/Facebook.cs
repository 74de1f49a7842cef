// Stand-in for the Facebook SDK's namespace: the scripts import it but call nothing in it.
namespace Facebook.Unity
{
    public static class FB { }
}
