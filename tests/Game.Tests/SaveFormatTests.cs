using Xunit;

public class SaveFormatTests
{
	[Fact]
	public void EncryptedTextSurvivesTheBinaryStringRoundTrip()
	{
		string xml = "<DATA version=\"1\"><Coin>12</Coin></DATA>";
		byte[] encrypted = new RC4StringEncoder().EncryptString(xml);
		string onDisk = StringEncoder.ByteToBinaryString(encrypted);

		Assert.DoesNotContain("Coin", onDisk);
		Assert.Equal(xml, new RC4StringEncoder().DecryptString(StringEncoder.BinaryStringToByte(onDisk)));
	}

	[Fact]
	public void KeyChainGivesOneIdPerStringKey()
	{
		int first = KeyChain.StringKeyToIntKey("TEST_KEY_A");
		Assert.Equal(first, KeyChain.StringKeyToIntKey("TEST_KEY_A"));
		Assert.NotEqual(first, KeyChain.StringKeyToIntKey("TEST_KEY_B"));
	}
}
