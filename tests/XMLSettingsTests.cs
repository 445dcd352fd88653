/*
 * Tests the two XML stores. XMLNetProfile turns slash-separated keys into nested elements under a
 * section, saves them, loads them back and returns defaults for keys it lacks. XMLNetTCP builds
 * the same nesting and writes it to a stream.
 */
using System.IO;
using Xunit;

public class XMLSettingsTests
{
    [Fact]
    public void ProfileSavesTypedEntriesAndLoadsThemBack()
    {
        var path = Path.GetTempFileName();
        var profile = new XMLNetProfile(path, "Axis", true);
        profile.WriteInt("X/Steps", 400);
        profile.WriteBool("X/Enabled", true);
        profile.WriteString("X/Name", "spindle");
        profile.WriteDouble("X/Scale", 2.5);
        Assert.True(profile.Save());

        var loaded = new XMLNetProfile(path, "Axis", true);
        Assert.True(loaded.Load());
        // "Axis/X/Steps" is stored as Steps inside X inside the Axis element under the root,
        // holding the text "400".
        Assert.Equal("400", loaded.profileDocument.DocumentElement["Axis"]["X"]["Steps"].InnerText);
        Assert.Equal(400, loaded.ReadInt("X/Steps"));
        Assert.True(loaded.ReadBool("X/Enabled"));
        Assert.Equal("spindle", loaded.ReadString("X/Name"));
        Assert.Equal(2.5, loaded.ReadDouble("X/Scale"));
        // Missing keys return the default that is passed in.
        Assert.Equal(7, loaded.ReadInt("X/Missing", 7));
        Assert.Equal("none", loaded.ReadString("Y/Name", "none"));
        File.Delete(path);
    }

    [Fact]
    public void ProfileReadsOnlyTheExactTrueText()
    {
        var profile = new XMLNetProfile("unused.xml", "Axis", true);
        profile.WriteString("X/Enabled", "true");
        // A lowercase "true" written as a string reads back as false, even with a default of true.
        Assert.False(profile.ReadBool("X/Enabled", true));
    }

    [Fact]
    public void TcpBuildsNestedLevelsAndLeavesTheXmlInTheStreamRewound()
    {
        var stream = new MemoryStream();
        var xml = new XMLNetTCP(stream, true);
        xml.WriteString("DIAGNOSTIC/ANALOG_IO/IN0", "5.0");
        xml.WriteInt("DIAGNOSTIC/DIGITAL_IO/OUT", 3);
        Assert.True(xml.SaveToBuff());

        // SaveToBuff leaves the stream at position 0, so the reader sees the whole document.
        Assert.Equal(0, stream.Position);
        var text = new StreamReader(stream).ReadToEnd();
        Assert.Contains("<TORREVIK>", text);
        Assert.Contains("<IN0>5.0</IN0>", text);
        Assert.Equal("3", xml.ReadString("DIAGNOSTIC/DIGITAL_IO/OUT"));
        Assert.Equal("5.0", xml.FindEntry("DIAGNOSTIC/ANALOG_IO/IN0").InnerText);
    }
}
