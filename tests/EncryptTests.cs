/*
 * Checks that Encrypt.EncryptString changes a string of ASCII and Japanese text and that
 * DecryptString gives it back unchanged.
 */
using Xunit;

public class EncryptTests
{
    [Fact]
    public void EncryptedStringDecryptsToTheOriginal()
    {
        string cipher = Encrypt.EncryptString("user_id=12345&token=あいう");
        Assert.NotEqual("user_id=12345&token=あいう", cipher);
        Assert.Equal("user_id=12345&token=あいう", Encrypt.DecryptString(cipher));
    }
}
