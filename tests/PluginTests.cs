/*
 * Tests the plugin entry points. Init is given a block address and a local listener's port, and is
 * expected to connect and send a report. Alarm and Log then send one report each over the same
 * connection. ProbeFinished appends to a fixed file, and the module start-up and unload calls
 * adjust Module1's domain counters.
 */
using System;
using System.IO;
using System.Text;
using TORREVIK_IP_P_plugin;
using Xunit;

public unsafe class PluginTests
{
    [Fact]
    public void InitSendsAReportOfTheBlockAndAlarmAndLogSendTheirs()
    {
        var block = new ControllerBlock();
        block.ip[42144] = 1;
        block.ip[32913] = 1;
        *(float*)(block.ip + 677) = 1280;
        var listener = ControllerBlock.Listen();

        Plugin.Init((IntPtr)block.ip, "127.0.0.1", ControllerBlock.PortOf(listener).ToString());

        var client = listener.AcceptTcpClient();
        var received = new StringBuilder();
        // The same received builder is passed to both reads, and the second read waits for three
        // reports.
        Assert.Contains("<VCC5>5.0</VCC5>", DiagnosticsTests.ReadReports(client.GetStream(), received, 1));

        *(int*)(block.ip + 921) = 4;
        Plugin.Alarm("spindle overload");
        Plugin.Log("homing done");
        var reports = DiagnosticsTests.ReadReports(client.GetStream(), received, 3);
        Assert.Contains("<ALARMSTATE>4</ALARMSTATE>", reports);
        Assert.Contains("<MESSAGE>spindle overload</MESSAGE>", reports);
        Assert.Contains("<LOG>homing done</LOG>", reports);
        block.ip[42144] = 0;
        client.Close();
        listener.Stop();
    }

    [Fact]
    public void ProbeFinishedAppendsEachRecordToTheProbeFile()
    {
        const string path = "c:\\TORREVIK_IP_PROBE.txt";
        // Deleting first means the file holds only this test's two records.
        File.Delete(path);

        Plugin.ProbeFinished("X1.000 Y2.000\r\n");
        Plugin.ProbeFinished("X3.000 Y4.000\r\n");

        // The records are expected in call order, joined with nothing added between them.
        Assert.Equal("X1.000 Y2.000\r\nX3.000 Y4.000\r\n", File.ReadAllText(path));
        File.Delete(path);
    }

    [Fact]
    public void ModuleStartUpIsCountedAndUnloadRunsOnce()
    {
        var before = Module1.domainCount;
        CrtImplementationDetails.LanguageSupport languageSupport;
        Module1.LanguageSupportInit(&languageSupport);

        Module1.Initialize(&languageSupport);
        Module1.LanguageSupportDestroy(&languageSupport);

        Assert.Equal(1, Module1.domainReady);
        Assert.Equal(before + 1, Module1.domainCount);
        // The first unload returns the count to its earlier value; the second leaves it unchanged.
        Module1.DomainUnload(null, EventArgs.Empty);
        Assert.Equal(before, Module1.domainCount);
        Module1.DomainUnload(null, EventArgs.Empty);
        Assert.Equal(before, Module1.domainCount);
    }
}
