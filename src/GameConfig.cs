/// <summary>
/// Build settings. This build is not made for the publisher, so publisher-only objects hide.
/// </summary>
public static class GameConfig
{
	public static bool isBuildForPublisher = false;
}
