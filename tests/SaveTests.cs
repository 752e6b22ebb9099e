/*
 * Checks that a SaveState survives serialisation, encryption and decryption, and that the
 * encrypted text hides field names.
 */
using Xunit;

public class SaveTests
{
	[Fact]
	public void SaveStateSurvivesSerializeAndEncryption()
	{
		var state = new SaveState { highScore = 120, redColor = 7, isBladeOwned = 5, activeBladeName = "EchoBlade", musicOn = false };
		var xml = Helper.Serialize(state);
		var encrypted = Helper.EncryptString(xml);

		Assert.NotEqual(xml, encrypted);
		Assert.DoesNotContain("highScore", encrypted);
		var back = Helper.Deserialize<SaveState>(Helper.DecryptString(encrypted));
		// Comparing re-serialised XML checks every field together, including the defaults that
		// were not set.
		Assert.Equal(Helper.Serialize(state), Helper.Serialize(back));
	}
}
