/*
 * Checks that two endpoint fields hold full URLs under their server roots.
 */
using Xunit;

public class RnRURLTests {
	[Fact]
	public void EndpointsResolveToTheServerRoots() {
		Assert.Equal("https://gl.game.example/gBattle/setGuardianAll", RnRURL.guardianBattle.setGuardianAll);
		Assert.Equal("https://data.game.example/fb/gl/GoogleInAppPaymentStore_GL.csv", RnRURL.store.inAppPaymentUrl);
	}
}
