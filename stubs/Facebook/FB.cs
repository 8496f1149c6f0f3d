// Stand-in for the Facebook SDK for Unity: only the namespace Facebook.Unity, so that
// `using Facebook.Unity;` compiles (nothing of it is called).
namespace Facebook.Unity
{
	public static class FB
	{
	}
}
