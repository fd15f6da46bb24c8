/*
 * Push registration tests. Game.Build points the HTTP proxy either at a local PushServer writing
 * tokens to a temp file, or at a free port with no listener, so registration either succeeds or is
 * logged as refused.
 */
using System.IO;
using Xunit;

public class PushTests
{
	[Fact]
	public void TheDeviceTokenReachesThePushServer()
	{
		var tokens = Path.GetTempFileName();
		var port = Game.FreePort();
		using var server = PushServer.Start(port, tokens);
		var log = Game.Log();
		Game.Build(port);
		Assert.True(Game.Until(() => log().Contains("Device registered on Wordpress"), 10, 10));
		Assert.Contains(SA_Singleton<GoogleCloudMessageService>.instance.registrationId + "\tandroid\n", File.ReadAllText(tokens));
	}

	[Fact]
	public void AFailedRegistrationIsLoggedAndTheGameGoesOn()
	{
		var log = Game.Log();
		Game.Build();
		Assert.True(Game.Until(() => log().Contains("Register Device on Wordpress failed with message: Connection refused"), 10, 10));
		Scene.Run(1);
	}
}
