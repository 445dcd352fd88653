/*
 * Exercises the diagnostics path against a zeroed status block and a loopback TcpListener. The
 * tests cover DiagPoll's connect and report timing, the contents of the diagnostic, alarm and log
 * reports, and dropping the link. Reports are either written into an XMLNetTCP and read back by
 * path, or read off the accepted socket as text until enough closing TORREVIK tags have arrived.
 * Each test makes a new ControllerBlock, and the assembly-wide setting that turns off parallel
 * tests keeps them from swapping Module1.torrevik_ip under one another.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

public unsafe class DiagnosticsTests
{
    /// <summary>
    /// received is shared across calls, and count is a running total. A second call with count 2
    /// waits for just one more report. The 10 s timeout makes a missing report fail instead of
    /// hanging.
    /// </summary>
    internal static string ReadReports(NetworkStream stream, StringBuilder received, int count)
    {
        stream.ReadTimeout = 10000;
        var buffer = new byte[4096];
        while (CountOf(received.ToString(), "</TORREVIK>") < count)
        {
            var n = stream.Read(buffer, 0, buffer.Length);
            // Read returns 0 only when the peer has closed, so the link dropped before the report
            // arrived.
            Assert.True(n > 0, "the link closed before the report came");
            received.Append(Encoding.ASCII.GetString(buffer, 0, n));
        }
        return received.ToString();
    }

    private static int CountOf(string text, string part)
    {
        var count = 0;
        // The search restarts one past each match, so overlapping copies would each be counted.
        // The closing tag cannot overlap itself.
        for (var i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1)) count++;
        return count;
    }

    /// <summary>
    /// Nothing is saved to the stream; the test queries the written entries on the returned object
    /// itself.
    /// </summary>
    private static XMLNetTCP Report(Action<XMLNetTCP> write)
    {
        var xml = new XMLNetTCP(new MemoryStream(), true);
        write(xml);
        return xml;
    }

    [Fact]
    public void EnabledControllerSendsReportsAfterConnectAndEveryMinute()
    {
        var block = new ControllerBlock();
        var listener = ControllerBlock.Listen();
        var diag = ControllerBlock.NewDiag(ControllerBlock.PortOf(listener));
        var diagAddress = (IntPtr)diag;
        var thread = new Thread(() => Module1.MyThreadFunction((void*)diagAddress));
        thread.Start();
        // The id is set after Start. In the stub message queue, whichever of posting or GetMessage
        // comes first creates the queue, so an early post is not lost.
        diag->dwThreadId = (uint)thread.ManagedThreadId;
        // Both enable bytes are set. NoLinkIsTriedWhileAnEnableByteIsZero shows that 42144 alone
        // gives no link.
        block.ip[42144] = 1;
        block.ip[32913] = 1;
        *(float*)(block.ip + 681) = 6400;

        // The first poll connects and sends a report at once. 6400 becomes a CPU_TEMP of 25.0 and
        // 7680 becomes 30.0, a factor of 256.
        Module1.DiagPoll(diag, 1000);
        Assert.Equal(1, diag->torrevik_connect_success);
        var client = listener.AcceptTcpClient();
        var received = new StringBuilder();
        Assert.Contains("<CPU_TEMP>25.0</CPU_TEMP>", ReadReports(client.GetStream(), received, 1));

        *(float*)(block.ip + 681) = 7680;
        // The poll at 30000 must send nothing, since only two reports are counted. The poll at
        // 61000, 60 s after the first, sends the second.
        Module1.DiagPoll(diag, 30000);
        Module1.DiagPoll(diag, 61000);
        Assert.Contains("<CPU_TEMP>30.0</CPU_TEMP>", ReadReports(client.GetStream(), received, 2));
        Assert.Equal(2, CountOf(received.ToString(), "<CPU_TEMP>"));

        // 0x12 is WM_QUIT, so GetMessage returns 0 and the thread function returns.
        Module1.PostThreadMessageA(diag->dwThreadId, 0x12, 0, 0);
        Assert.True(thread.Join(5000));
        client.Close();
        listener.Stop();
    }

    [Fact]
    public void DiagnosticsReportScalesReadingsAndSkipsEmptyServoRecords()
    {
        var block = new ControllerBlock();
        var ip = block.ip;
        *(float*)(ip + 673) = 6144;
        *(ushort*)(ip + 661 + 2) = 2048;
        *(ushort*)(ip + 669) = 4095;
        // Byte 613+12 is set but bit 12 is absent from the expected IN of 2049, so that byte lies
        // outside the inputs read.
        ip[613 + 0] = 1;
        ip[613 + 11] = 1;
        ip[613 + 12] = 1;
        // Output byte 15 shows up as bit 15, which is 32768.
        ip[645 + 15] = 1;
        // Servo records are 38 bytes apart from offset 1444, so index 2 is SERVO_2.
        var amp = ip + 1444 + 2 * 38;
        amp[6] = 1;
        *(sbyte*)(amp + 26) = -5;
        amp[30] = 160;
        amp[25] = 20;
        amp[27] = 3;
        *(ushort*)(amp + 28) = 700;
        amp[31] = 80;
        amp[32] = 96;
        // Record 1 has a temperature byte, which is where amp+26 supplies SERVO_2/TEMP, but its
        // byte 6 is zero, and SERVO_1 must be absent.
        ip[1444 + 1 * 38 + 26] = 40;

        // A null diag block shows the report body needs only the status block.
        var xml = Report(x => Module1.WriteDiagnostics(null, x));

        // The float 6144 at 673 gives 24.0, the same factor of 256. The counts 2048 and 4095 give
        // 5.0 and 10.0.
        Assert.Equal("24.0", xml.ReadString("DIAGNOSTIC/VCC24"));
        Assert.Equal("5.0", xml.ReadString("DIAGNOSTIC/ANALOG_IO/IN1"));
        Assert.Equal("10.0", xml.ReadString("DIAGNOSTIC/ANALOG_IO/OUT0"));
        Assert.Equal((1 | 1 << 11).ToString(), xml.ReadString("DIAGNOSTIC/DIGITAL_IO/IN"));
        Assert.Equal(1 << 15, xml.ReadInt("DIAGNOSTIC/DIGITAL_IO/OUT"));
        Assert.Null(xml.FindEntry("DIAGNOSTIC/SERVO_1"));
        Assert.Equal("-5", xml.ReadString("DIAGNOSTIC/SERVO_2/TEMP"));
        Assert.Equal(320.0, xml.ReadDouble("DIAGNOSTIC/SERVO_2/DC_V"));
        Assert.Equal("2.50", xml.ReadString("DIAGNOSTIC/SERVO_2/PEAK_CURR"));
        Assert.Equal("3", xml.ReadString("DIAGNOSTIC/SERVO_2/ENCERR"));
        Assert.Equal("700", xml.ReadString("DIAGNOSTIC/SERVO_2/MAX_FERR"));
        Assert.Equal("5.0", xml.ReadString("DIAGNOSTIC/SERVO_2/EXT5V"));
        Assert.Equal("24.0", xml.ReadString("DIAGNOSTIC/SERVO_2/VCC24"));
    }

    [Fact]
    public void AlarmAndLogReportsCarryTheStateAndTheMessage()
    {
        var block = new ControllerBlock();
        var ip = block.ip;
        *(int*)(ip + 592) = 9;
        *(int*)(ip + 921) = 4;
        ip[0 * 98 + 5] = 1;
        // PID_FAULT is expected as 5, which is bits 0 and 2, one for each 98-byte record whose
        // byte 5 is non-zero; the values 1 and 7 themselves do not appear.
        ip[2 * 98 + 5] = 7;
        // 28 bytes on the stack hold one std::string. The literal's explicit \0 ends the text
        // StringInit scans.
        var str = stackalloc byte[28];
        fixed (byte* chars = Encoding.ASCII.GetBytes("following error on the X axis\0"))
            Module1.StringInit((std.basic_string*)str, (sbyte*)chars);

        var alarm = Report(x => Module1.WriteAlarm(null, x, (std.basic_string*)str));
        var log = Report(x => Module1.WriteLog(null, x, (std.basic_string*)str));
        // The string is destroyed only after both reports, since each one reads it.
        Module1.StringDestroy((std.basic_string*)str);

        Assert.Equal("9", alarm.ReadString("ALARM/FLAGS"));
        Assert.Equal("4", alarm.ReadString("ALARM/ALARMSTATE"));
        Assert.Equal("5", alarm.ReadString("ALARM/PID_FAULT"));
        Assert.Equal("following error on the X axis", alarm.ReadString("ALARM/MESSAGE"));
        Assert.Equal("following error on the X axis", log.ReadString("LOG"));
    }

    [Fact]
    public void NoLinkIsTriedWhileAnEnableByteIsZero()
    {
        var block = new ControllerBlock();
        var listener = ControllerBlock.Listen();
        var diag = ControllerBlock.NewDiag(ControllerBlock.PortOf(listener));
        // 32913 stays zero, so DiagPoll must leave s at -1 and make no connection for the listener
        // to see.
        block.ip[42144] = 1;

        Module1.DiagPoll(diag, 1000);

        Assert.Equal(0, diag->torrevik_connect_success);
        Assert.Equal(-1, diag->s);
        Assert.False(listener.Pending());
        listener.Stop();
    }

    [Fact]
    public void ConnectToAPortNobodyListensOnFails()
    {
        var listener = ControllerBlock.Listen();
        var diag = ControllerBlock.NewDiag(ControllerBlock.PortOf(listener));
        // Stopping the listener closes the port, so connect is refused and DiagConnect leaves s at
        // -1.
        listener.Stop();

        Assert.False(Module1.DiagConnect(diag));
        Assert.Equal(-1, diag->s);
        Assert.Equal(0, diag->torrevik_connect_success);
    }

    [Fact]
    public void SendAfterTheEnableByteIsClearedDropsTheLink()
    {
        var block = new ControllerBlock();
        var listener = ControllerBlock.Listen();
        var diag = ControllerBlock.NewDiag(ControllerBlock.PortOf(listener));
        Assert.True(Module1.DiagConnect(diag));
        var client = listener.AcceptTcpClient();
        var data = stackalloc sbyte[1];

        // The fresh zeroed block has its enable byte clear, so SendBuffer fails, closes the socket
        // and resets the diag fields. The client then reads 0 bytes, which means the peer closed.
        Assert.False(Module1.SendBuffer(diag, data, 1));

        Assert.Equal(-1, diag->s);
        Assert.Equal(0, diag->torrevik_connect_success);
        client.GetStream().ReadTimeout = 5000;
        Assert.Equal(0, client.GetStream().Read(new byte[1], 0, 1));
        client.Close();
        listener.Stop();
    }
}
