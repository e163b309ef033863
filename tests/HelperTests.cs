/*
 * Exercises the MyXml, MySecurity and MyDateTime helpers. MyXml documents are cached by name until
 * Release, and the 3DES, AES and SHA-1 helpers must round-trip or match fixed outputs. The
 * checksum and clock tests read the current time, so their asserts allow for the clock moving
 * between calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

public class HelperTests
{
    [Fact]
    public void XmlIsSavedLoadedAndSearchedByAttributes()
    {
        string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "items.xml");
        MyXml xml = new MyXml("items-built");
        var root = xml.AddElement(null, "root", null);
        xml.AddElement(root, "item", "sword", "id", "1", "kind", "weapon");
        xml.AddElement(root, "item", "shield", "id", "2", "kind", "armour");
        // The trailing "id" has no value, so no attribute is written; the third item is later
        // found with HasAttributes false.
        xml.AddElement(root, "item", "odd", "id");
        xml.Save(path);
        xml.Release();

        MyXml loaded = MyXml.LoadFromPath("items-path", path);
        // Every name-value pair given must match, so the same id with a different kind finds
        // nothing.
        Assert.Equal("shield", loaded.GetElement("root/item", "id", "2", "kind", "armour").InnerText);
        Assert.Null(loaded.GetElement("root/item", "id", "2", "kind", "weapon"));
        Assert.Null(loaded.GetElement("root/item", "id", "3"));
        Assert.False(loaded.GetElement("root/item[3]").HasAttributes);
        // A name that is already loaded gives back the cached instance and ignores the new text;
        // the next line shows that the content is unchanged.
        Assert.Same(loaded, MyXml.LoadFromString("items-path", File.ReadAllText(path)));
        Assert.Equal("sword", loaded.GetElement("root/item").InnerText);
        // The instance loader returns false for a missing file, a missing directory and malformed
        // XML alike.
        Assert.False(loaded.LoadFromPath(path + ".missing"));
        Assert.False(loaded.LoadFromPath(Path.Combine(path + ".missing", "items.xml")));
        File.WriteAllText(path, "<root>");
        Assert.False(loaded.LoadFromPath(path));

        loaded.Release();
        // After Release the name is free again, so the same name gives a new instance.
        Assert.NotSame(loaded, MyXml.LoadFromString("items-path", "<root/>"));
    }

    [Fact]
    public void TripleDesRoundTripsWithBothPaddings()
    {
        // 24 ASCII characters give a 24-byte key, three 8-byte DES keys.
        const string key = "0123456789abcdefghijklmn";
        string secret = MySecurity.Encrypt3DES_ECB_PKCS7("金幣 100", key);
        Assert.NotEqual("金幣 100", secret);
        Assert.Equal("金幣 100", MySecurity.Decrypt3DES_ECB_PKCS7(secret, key));
        // Zero padding is stripped on decrypt, so "abc" comes back without trailing zero bytes.
        Assert.Equal("abc", MySecurity.Decrypt3DES_ECB_Zeros(MySecurity.Encrypt3DES_ECB_Zeros("abc", key), key));

        byte[] source = Encoding.UTF8.GetBytes("twelve bytes");
        Assert.True(MySecurity.Encrypt3DES_ECB_PKCS7(source, out byte[] sealedBytes, Encoding.ASCII.GetBytes(key)));
        Assert.True(MySecurity.Decrypt3DES_ECB_PKCS7(sealedBytes, out byte[] opened, key));
        Assert.Equal(source, opened);
        // With a length of 8 on both sides, only the first 8 of the 12 source bytes come back, as
        // "twelve b".
        Assert.True(MySecurity.Encrypt3DES_ECB_Zeros(source, out sealedBytes, key, 8));
        Assert.True(MySecurity.Decrypt3DES_ECB_Zeros(sealedBytes, out opened, Encoding.ASCII.GetBytes(key), 8));
        Assert.Equal("twelve b", Encoding.UTF8.GetString(opened));

        // Empty input gives an empty string for text, but false and a null output for bytes.
        Assert.Equal(string.Empty, MySecurity.Encrypt3DES_ECB_PKCS7(string.Empty, key));
        Assert.False(MySecurity.Encrypt3DES_ECB_PKCS7(new byte[0], out sealedBytes, key));
        Assert.Null(sealedBytes);
    }

    [Fact]
    public void AesAndHashesGiveThePublishedValues()
    {
        byte[] key = Convert.FromHexString("000102030405060708090a0b0c0d0e0f");
        // One 16-byte block under a 16-byte key gives exactly 16 bytes, 32 hex digits, so no
        // padding block is added.
        Assert.True(MySecurity.EncryptAES_ECB_Zeros(Convert.FromHexString("00112233445566778899aabbccddeeff"), out byte[] cipher, key));
        Assert.Equal("69c4e0d86a7b0430d8cdb78070b4c55a", Convert.ToHexString(cipher).ToLowerInvariant());

        Assert.Equal("qZk+NkcGgWq6PiVxeFDCbJzQ2J0=", MySecurity.SHA1Base64(Encoding.ASCII.GetBytes("abc")));
        Assert.Equal("7/zfauXrL6LSdBbV8YTfnCWafHk=",
            MySecurity.HMACSHA1Base64(Encoding.ASCII.GetBytes("what do ya want for nothing?"), Encoding.ASCII.GetBytes("Jefe")));
        // Null data gives an empty string rather than an exception.
        Assert.Equal(string.Empty, MySecurity.HMACSHA1Base64(null, key));
    }

    [Fact]
    public void CheckSumFollowsTheThirtySecondStep()
    {
        byte[] data = Encoding.UTF8.GetBytes("editor-account");
        // The checksum is HMAC-SHA1 of the decimal 30-second step number, keyed by the SHA-1 of
        // the data. For example, a timestamp of 90 gives step 3 and the text "3". Step + 1 is
        // accepted because the step may tick between these two calls, but step - 1 must not match.
        int step = MySecurity.TimeStamp(0f) / 30;
        string sum = MySecurity.GetCheckSum(data);
        Assert.Contains(sum, new[] { step, step + 1 }.Select(s => MySecurity.HMACSHA1Base64(Encoding.UTF8.GetBytes(s.ToString()), MySecurity.SHA1(data))));
        Assert.NotEqual(sum, MySecurity.HMACSHA1Base64(Encoding.UTF8.GetBytes((step - 1).ToString()), MySecurity.SHA1(data)));
        // Empty data gives an empty checksum.
        Assert.Equal(string.Empty, MySecurity.GetCheckSum(new byte[0]));
    }

    [Fact]
    public void DateTimeFollowsTheServerClock()
    {
        // Sets the server clock one hour ahead with an 8-hour zone offset. UtcNow must then follow
        // the server, Now must add the offset, and ToServerUtcTime must take the offset back off,
        // each within one second.
        long server = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + 3600;
        MyDateTime.SetServerUtcSeconds(server, 8 * 3600);
        try
        {
            Assert.InRange((MyDateTime.UtcNow - MyDateTime.ConvertUnixTime(server)).TotalSeconds, -1, 1);
            Assert.InRange((MyDateTime.Now - MyDateTime.ConvertUnixTime(server + 8 * 3600)).TotalSeconds, -1, 1);
            Assert.InRange((MyDateTime.ToServerUtcTime(MyDateTime.Now) - MyDateTime.UtcNow).TotalSeconds, -1, 1);
        }
        finally
        {
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            // Puts back the machine's own clock and local offset, because MyDateTime keeps them
            // statically for every later test.
            MyDateTime.SetServerUtcSeconds(now, (long)(DateTime.Now - DateTime.UtcNow).TotalSeconds);
        }
        Assert.Equal(new DateTime(1970, 1, 1), MyDateTime.ConvertUnixTime(0));
        // 25,000,000 ticks of 100 ns each make 2.5 seconds.
        Assert.Equal(2.5, MyDateTime.ConvertTicksToSeconds(25000000), 9);
    }
}
