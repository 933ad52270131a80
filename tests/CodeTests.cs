/*
 * Checks units outside the scene: the server address choice and SettingController's single
 * instance, the round trip of ConsentData through SerializationUtils bytes and files, and JSON
 * parsing. The tests share the player's static state, so they run one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CodeTests
{
    [Fact]
    public void ServerAddressIsLocalOnlyWhenLocalhostIsSet()
    {
        // Clears the previous test's objects, so that the destroyed old instance compares equal to
        // null and the new SettingController can claim Instance.
        Player.Reset();
        var settings = new GameObject("Settings", typeof(SettingController)).GetComponent<SettingController>();
        settings.serverAddress = "https://api.test/";
        Assert.Equal("https://api.test/", settings.GetServerAddress());
        settings.localhost = true;
        Assert.Equal("http://localhost:3000/", settings.GetServerAddress());
    }

    [Fact]
    public void SecondSettingControllerDestroysItsObject()
    {
        Player.Reset();
        var first = new GameObject("First", typeof(SettingController)).GetComponent<SettingController>();
        var second = new GameObject("Second", typeof(SettingController));
        // Destroy takes effect only at the end of a frame, so the second object compares equal to
        // null only after this Frame.
        Player.Frame();
        Assert.Same(first, SettingController.Instance);
        Assert.True(second == null);
    }

    [Fact]
    public void ObjectRoundTripsThroughBytesAndFile()
    {
        var saved = new ConsentData { relevantAds = EasyMobile.ConsentStatus.Granted, notifications = EasyMobile.ConsentStatus.Revoked };
        var back = SerializationUtils.DeserializeFromByteArray<ConsentData>(SerializationUtils.SerializeToByteArray(saved));
        Assert.Equal((EasyMobile.ConsentStatus.Granted, EasyMobile.ConsentStatus.Revoked), (back.relevantAds, back.notifications));

        // A GUID file name keeps this file from clashing with any other file in the temp folder.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dat");
        Assert.True(SerializationUtils.SerializeToFile(path, saved));
        back = SerializationUtils.DeserializeFromFile<ConsentData>(path);
        File.Delete(path);
        Assert.Equal((EasyMobile.ConsentStatus.Granted, EasyMobile.ConsentStatus.Revoked), (back.relevantAds, back.notifications));
    }

    [Fact]
    public void NullAndUnreadableBytesFail()
    {
        Assert.Null(SerializationUtils.SerializeToByteArray(null));
        Assert.False(SerializationUtils.SerializeToFile(Path.GetTempFileName(), null));
        // Three arbitrary bytes cannot be read back, and this must give null instead of throwing.
        Assert.Null(SerializationUtils.DeserializeFromByteArray<ConsentData>(new byte[] { 1, 2, 3 }));
    }

    [Fact]
    public void JsonParsesIntoANode()
    {
        // Reparsing drops the whitespace, so the node prints its compact form.
        Assert.Equal("{\"name\":\"Momo\",\"sounds\":[1,2]}", SimpleJSON.JSON.Parse("{ \"name\": \"Momo\", \"sounds\": [1, 2] }").ToString());
    }
}
