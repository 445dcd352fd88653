/*
 * Checks the module windows against a ControllerBlock's memory. Each test writes module fields at
 * Records plus an index times 14 and shows a dialog. It then runs Pump so the dialog's refresh can
 * read those bytes before its LEDs, bars or start-up wait are checked.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TORREVIK_IP_P_plugin;
using Xunit;

public unsafe class ModuleWindowTests
{
    private const int Records = 931;

    /// <summary>
    /// Handles window messages for the given time so the dialogs can refresh; the 10 ms sleep keeps
    /// the loop from spinning.
    /// </summary>
    private static void Pump(int milliseconds)
    {
        var watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < milliseconds) { Application.DoEvents(); Thread.Sleep(10); }
    }

    private static Color Led(Form form, string name)
    {
        // Find also searches nested controls, and indexing [0] throws when no control has the
        // name.
        var image = (Bitmap)((PictureBox)form.Controls.Find(name, true)[0]).Image;
        return image.GetPixel(8, 8);
    }

    [Fact]
    public void IoWindowShowsTheLedsOfItsModuleRecord()
    {
        var block = new ControllerBlock();
        // This is record index 2; the assertions expect window 18 to show this record and window 3
        // the record at index 0.
        var record = block.ip + Records + 2 * 14;
        *(ushort*)(record + 11) = 0x0005;
        record[13] = 0x40;
        *(ushort*)(record + 9) = 1;
        block.ip[Records + 11] = 0x02;
        using (var form = new modIODialog(18))
        using (var other = new modIODialog(3))
        {
            form.Show();
            other.Show();
            Pump(1000);

            // 0x0005 at offset 11 sets bits 0 and 2, so DInLED0 and DInLED2 are green and DInLED1
            // grey; 0x40 at offset 13 is bit 6, lighting DOutLED6 only; the word 1 at offset 9
            // turns DOoverloadLED0 red.
            Assert.Equal(Color.FromArgb(0, 192, 0), Led(form, "DInLED0"));
            Assert.Equal(Color.FromArgb(128, 128, 128), Led(form, "DInLED1"));
            Assert.Equal(Color.FromArgb(0, 192, 0), Led(form, "DInLED2"));
            Assert.Equal(Color.FromArgb(0, 192, 0), Led(form, "DOutLED6"));
            Assert.Equal(Color.FromArgb(128, 128, 128), Led(form, "DOutLED7"));
            Assert.Equal(Color.FromArgb(255, 0, 0), Led(form, "DOoverloadLED0"));
            // 0x02 at offset 11 of record 0 is bit 1, so only DInLED1 lights in the second window.
            Assert.Equal(Color.FromArgb(0, 192, 0), Led(other, "DInLED1"));
            Assert.Equal(Color.FromArgb(128, 128, 128), Led(other, "DInLED0"));
            Assert.Equal(Color.FromArgb(128, 128, 128), Led(other, "DOoverloadLED0"));
        }
    }

    [Fact]
    public void MpgWindowShowsTheTwoAnalogReadings()
    {
        var block = new ControllerBlock();
        *(ushort*)(block.ip + Records + 243) = 1000;
        *(ushort*)(block.ip + Records + 245) = 1500;
        using (var form = new modMPGDialog(20))
        {
            form.Show();
            Pump(1000);

            Assert.Equal(1000, ((ProgressBar)form.Controls.Find("pbMpgAin1", true)[0]).Value);
            Assert.Equal(1500, ((ProgressBar)form.Controls.Find("pbMpgAin2", true)[0]).Value);

            *(ushort*)(block.ip + Records + 243) = 3000;
            Pump(200);
            // The bar is expected to stop at 2000 rather than follow the 3000 written.
            Assert.Equal(2000, ((ProgressBar)form.Controls.Find("pbMpgAin1", true)[0]).Value);
        }
    }

    [Fact]
    public void StartUpCheckWaitsOnlyWhileAModuleIsStarting()
    {
        var block = new ControllerBlock();
        var watch = Stopwatch.StartNew();
        Module1.piExtModulesCheck();
        // No status byte has been set to 128 yet, so the check should return quickly.
        Assert.True(watch.ElapsedMilliseconds < 5000);

        // Byte 6 of record 5 set to 128 makes the check wait; the thread clears it after 500 ms
        // and notes when it did.
        block.ip[Records + 5 * 14 + 6] = 128;
        var status = (IntPtr)(block.ip + Records + 5 * 14 + 6);
        long clearedAt = -1;
        var clearer = new Thread(() => { Thread.Sleep(500); clearedAt = watch.ElapsedMilliseconds; *(byte*)status = 0; });
        watch.Restart();
        clearer.Start();
        Module1.piExtModulesCheck();

        // Passes only if the check returned no earlier than the clearing.
        Assert.True(clearedAt >= 0 && watch.ElapsedMilliseconds >= clearedAt);
        clearer.Join();
    }
}
