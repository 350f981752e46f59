/*
 * Tests that each camera setting reaches the camera's feature store and reads back, and that bad
 * values leave the stored value unchanged. They also check name-based and node-based GenApi
 * access, renaming, user sets, parameter files and connection settings. Each test goes through
 * WithCamera, which gives the lambda an opened CameraDevice inside a CameraSystem that is disposed
 * afterwards. A few tests leave persistent state behind, such as the user-set default and the
 * user-defined name. Those tests undo it in a finally block, so the settings a later test opens
 * with stay predictable.
 */
using System;
using System.IO;
using Xunit;

namespace Calrevia.CalreviaCamAPI.NET.Tests
{
    public class FeatureTests
    {
        // Runs the body with camera 0 (U3V) open, or the given camera and GenICam use.
        internal static void WithCamera(Action<CameraDevice> body, int index = 0, bool useGenICam = true)
        {
            // The using block disposes the system even when an assertion inside the body throws,
            // so a failed test does not leave the system open for the next one.
            using (CameraSystem system = new CameraSystem())
            {
                body(StreamTests.OpenCamera(system, index, useGenICam));
            }
        }

        [Fact]
        public void EverySetterWritesItsFeature()
        {
            WithCamera(camera =>
            {
                CameraControl cc = camera.camControl;
                GenApiWrapper g = camera.genApi;
                // Each row pairs a setter call with the feature it should change and the value
                // that feature must read back. Everything is read through GetFloatValue, so
                // booleans are expected as 1 and enum entries as their numeric value. For SetRoi
                // only OffsetY, its fourth argument, is checked.
                var cases = new (Func<CamApiStatus> set, string feature, double value)[]
                {
                    (() => cc.SetRoi(320, 240, 16, 8), "OffsetY", 8),
                    (() => cc.SetWidth(300), "Width", 300),
                    (() => cc.SetHeight(200), "Height", 200),
                    (() => cc.SetOffsetX(20), "OffsetX", 20),
                    (() => cc.SetOffsetY(10), "OffsetY", 10),
                    (() => cc.SetBinningHorizontal(2), "BinningHorizontal", 2),
                    (() => cc.SetBinningVertical(3), "BinningVertical", 3),
                    (() => cc.SetDecimationHorizontal(2), "DecimationHorizontal", 2),
                    (() => cc.SetDecimationVertical(4), "DecimationVertical", 4),
                    (() => cc.SetReverseX(true), "ReverseX", 1),
                    (() => cc.SetReverseY(true), "ReverseY", 1),
                    (() => cc.SetPixelFormat(CameraPixelFormat.BGR8), "PixelFormat", (double)CameraPixelFormat.BGR8),
                    (() => cc.SetImageFormatSelector(CameraImageFormat.Format2), "ImageFormatSelector", 2),
                    (() => cc.SetTestPattern(CameraTestPattern.ColorBar), "TestPattern", 7),
                    (() => cc.SetAcquisitionFrameCount(5), "AcquisitionFrameCount", 5),
                    (() => cc.SetAcquisitionFrameRateControl(CameraAcqFrameRateCtrl.Manual), "AcquisitionFrameRateControl", 1),
                    (() => cc.SetAcquisitionFrameRate(30.5), "AcquisitionFrameRate", 30.5),
                    (() => cc.SetImageBufferMode(CameraImageBufferMode.On), "ImageBufferMode", 1),
                    (() => cc.SetTriggerMode(true), "TriggerMode", 1),
                    (() => cc.SetTriggerSequence(CameraTriggerSequence.Sequence6), "TriggerSequence", 6),
                    (() => cc.SetTriggerSource(CameraTriggerSource.Line1), "TriggerSource", 1),
                    (() => cc.SetTriggerAdditionalParameter(3), "TriggerAdditionalParameter", 3),
                    (() => cc.SetTriggerDelay(12.5), "TriggerDelay", 12.5),
                    (() => cc.SetTriggerActivation(CameraTriggerActivation.FallingEdge), "TriggerActivation", 0),
                    (() => cc.SetExposureTimeControl(CameraExposureTimeCtrl.Auto), "ExposureTimeControl", 2),
                    (() => cc.SetExposureTime(5000), "ExposureTime", 5000),
                    (() => cc.SetLineMode(CameraLineSelector.Line1, CameraLineMode.Output), "LineMode", 1),
                    (() => cc.SetLineInverter(CameraLineSelector.Line2, true), "LineInverter", 1),
                    (() => cc.SetUserOutputValue(CameraLineSelector.Line1, true), "UserOutputValue", 1),
                    (() => cc.SetLineSource(CameraLineSelector.Line1, CameraLineSource.UserOutput), "LineSource", 32),
                    (() => cc.SetAntiGlitch(10), "AntiGlitch", 10),
                    (() => cc.SetAntiChattering(20), "AntiChattering", 20),
                    (() => cc.SetBayerProcessingMode(CameraBayerProcessingMode.Full), "BayerProcessingMode", 16),
                    (() => cc.SetTimerDuration(100), "TimerDuration", 100),
                    (() => cc.SetTimerDelay(50), "TimerDelay", 50),
                    (() => cc.SetTimerTriggerSource(CameraTimerTriggerSource.ExposureEnd), "TimerTriggerSource", 125),
                    (() => cc.SetGain(6), "Gain", 6),
                    (() => cc.SetGainAuto(CameraGainAuto.Auto), "GainAuto", 2),
                    (() => cc.SetBlackLevel(4), "BlackLevel", 4),
                    (() => cc.SetGamma(0.45), "Gamma", 0.45),
                    (() => cc.SetBalanceRatio(CameraBalanceRatioSelector.Blue, 1.5), "BalanceRatio", 1.5),
                    (() => cc.SetBalanceWhiteAuto(CameraBalanceWhiteAuto.Continuous), "BalanceWhiteAuto", 2),
                    (() => cc.SetHue(10), "Hue", 10),
                    (() => cc.SetSaturation(1.25), "Saturation", 1.25),
                    (() => cc.SetSaturation(CameraSaturationSelector.V, 0.75), "SaturationSelector", 1),
                    (() => cc.SetSharpness(3), "Sharpness", 3),
                    (() => cc.SetALCPhotometricAreaSize(50), "ALCPhotometricAreaSize", 50),
                    (() => cc.SetALCExposureValue(1.5), "ALCExposureValue", 1.5),
                    (() => cc.SetColorCorrectionMatrix(CameraColorCorrectionMatrixSelector.GB, 0.25), "ColorCorrectionMatrix", 0.25),
                    (() => cc.SetLutEnable(true), "LUTEnable", 1),
                    (() => cc.SetLutValue(10, 100), "LUTValue", 100),
                    (() => cc.SetSequentialShutterEnable(true), "SequentialShutterEnable", 1),
                    (() => cc.SetSequentialShutterTerminateAt(4), "SequentialShutterTerminateAt", 4),
                    (() => cc.SetSequentialShutterEntry(2, 3), "SequentialShutterEntry", 3),
                    (() => cc.SetChunkModeActive(true), "ChunkModeActive", 1),
                    (() => cc.SetChunkEnable(CameraChunkSelector.Gain, true), "ChunkEnable", 1),
                    (() => cc.SetFrameSynchronization(CameraFrameSynchronization.Bus), "FrameSynchronization", 1),
                    (() => cc.SetDpcEnable(true), "DpcEnable", 1),
                    (() => cc.SetDpcNumber(2), "DpcNumber", 2),
                    (() => cc.SetDpcEntry(1, 100, 50), "DpcEntryY", 50),
                };
                // The rows run in order on one camera, so each setter sees the state the earlier
                // rows left; the SetSaturation selector row relies on this for the check that
                // follows the loop.
                foreach (var (set, feature, value) in cases)
                {
                    Assert.Equal(CamApiStatus.Success, set());
                    // The precision of 9 decimal places lets fractional values such as 30.5, 0.45
                    // and 1.25 pass after the round trip through a double.
                    Assert.Equal(value, g.GetFloatValue(feature), 9);
                }
                // The selector overload left SaturationSelector on V, and Saturation now reads
                // 0.75 rather than the 1.25 written earlier, so the value was written under the
                // selected entry.
                Assert.Equal(0.75, g.GetFloatValue("Saturation"));
                // The three All setters take a mask covering every line at once. Reading Line2
                // below gives 1, 0, 1. That matches bit 2 of each mask: 5 is 101b, 2 is 010b and 4
                // is 100b.
                Assert.Equal(CamApiStatus.Success, cc.SetLineModeAll(5));
                Assert.Equal(CamApiStatus.Success, cc.SetLineInverterAll(2));
                Assert.Equal(CamApiStatus.Success, cc.SetUserOutputValueAll(4));
                // LineMode, LineInverter and UserOutputValue read back for whichever line the
                // selector names, so the selector must be moved to Line2 before the reads.
                Assert.Equal(CamApiStatus.Success, g.SetEnumStrValue("LineSelector", "Line2"));
                Assert.Equal(new long[] { 1, 0, 1 }, new[] { g.GetIntValue("LineMode"), g.GetIntValue("LineInverter"), g.GetIntValue("UserOutputValue") });
                Assert.Equal(CamApiStatus.Success, cc.Advanced.RestartSensorClockForBG205());
            });
        }

        [Fact]
        public void RefusesValuesTheCameraCannotTake()
        {
            WithCamera(camera =>
            {
                CameraControl cc = camera.camControl;
                // Each refused call must return InvalidParameter rather than clamp the value or
                // partly apply it.
                Assert.Equal(CamApiStatus.InvalidParameter, cc.SetWidth(-2));
                // GetLastStatus must report the status of the refused write just made.
                Assert.Equal(CamApiStatus.InvalidParameter, camera.GetLastStatus());
                // Width still reads 640 after the refusal, so a rejected write leaves the stored
                // value untouched.
                Assert.Equal(640, camera.genApi.GetIntValue("Width"));
                Assert.Equal(CamApiStatus.InvalidParameter, cc.SetOffsetX(1));
                // An offset of 400 with a width of 320 puts the right edge at 720, past the 640
                // columns Width reads.
                Assert.Equal(CamApiStatus.InvalidParameter, cc.SetRoi(320, 240, 400, 0));
                Assert.Equal(CamApiStatus.InvalidParameter, cc.SetPixelFormat(CameraPixelFormat.BayerGR8));
                Assert.Equal(CamApiStatus.InvalidParameter, cc.SetGain(100));
                // A mask of 8 is the first value needing a fourth bit, beyond the three bits used
                // by the masks that are accepted.
                Assert.Equal(CamApiStatus.InvalidParameter, cc.SetLineModeAll(8));
                // An x of 640 is one past the last column of a 640-wide image.
                Assert.Equal(CamApiStatus.InvalidParameter, cc.SetDpcEntry(0, 640, 0));
            });
        }

        [Fact]
        public void GenApiReadsAndWritesTheSameStoreByNameAndNode()
        {
            WithCamera(camera =>
            {
                GenApiWrapper g = camera.genApi;
                Assert.Equal(CamApiStatus.Success, camera.camControl.SetExposureTime(2500));
                // A value written through CameraControl must be visible through GenApi by name,
                // showing both paths share one store.
                Assert.Equal(CamApiStatus.Success, g.GetValue("ExposureTime", out double exposure));
                Assert.Equal(2500, exposure);
                Assert.Equal(CamApiStatus.Success, g.SetIntValue("Width", 200));
                Assert.Equal(CamApiStatus.Success, g.GetValue("Width", out long width));
                Assert.Equal(200, width);
                Assert.Equal(CamApiStatus.Success, g.SetEnumStrValue("TriggerSource", "Line2"));
                Assert.Equal(2, g.GetIntValue("TriggerSource"));
                // Enumerations accept either an entry name or its integer. This row checks that
                // the integer 64 reads back as the entry name Software.
                Assert.Equal(CamApiStatus.Success, g.SetEnumIntValue("TriggerSource", 64));
                Assert.Equal(CamApiStatus.Success, g.GetStrValue("TriggerSource", out string source));
                Assert.Equal("Software", source);
                Assert.Equal(CamApiStatus.Success, g.SetBoolValue("ReverseY", true));
                Assert.True(g.GetBoolValue("ReverseY"));
                Assert.Equal(CamApiStatus.Success, g.SetFloatValue("Gain", 1.5));
                Assert.Equal(CamApiStatus.Success, g.ExecuteCommand("SensorClockRestart"));

                // GetNode also sets the camera's last status, so the check after it verifies the
                // lookup itself succeeded.
                GenApiNode gain = g.GetNode("Gain");
                Assert.Equal(CamApiStatus.Success, camera.GetLastStatus());
                Assert.Equal(CamApiStatus.Success, g.GetValue(gain, out double value));
                Assert.Equal(1.5, value);
                // A write through the node must be visible through a later read by name, and the
                // name-based reads earlier must match values the node path sees.
                Assert.Equal(CamApiStatus.Success, g.SetFloatValue(gain, 2.5));
                Assert.Equal(2.5, g.GetFloatValue("Gain"));
                GenApiNode trigger = g.GetNode("TriggerSource");
                Assert.Equal(CamApiStatus.Success, g.SetEnumStrValue(trigger, "Line1"));
                Assert.Equal(CamApiStatus.Success, g.GetValue(trigger, out long line));
                Assert.Equal(1, line);
                Assert.Equal(CamApiStatus.Success, g.SetEnumIntValue(trigger, 0));
                Assert.Equal(CamApiStatus.Success, g.SetIntValue(g.GetNode("Height"), 100));
                Assert.Equal(CamApiStatus.Success, g.SetBoolValue(g.GetNode("ReverseX"), true));
                Assert.Equal(CamApiStatus.Success, g.GetValue(g.GetNode("ReverseX"), out bool reverse));
                Assert.True(reverse);
                Assert.Equal(CamApiStatus.Success, g.SetStrValue(g.GetNode("DeviceUserID"), "Node"));
                Assert.Equal(CamApiStatus.Success, g.ExecuteCommand(g.GetNode("SensorClockRestart")));
                // The DeviceUserID written through the node is overwritten here by name, so the
                // final read proves the name path wins last.
                Assert.Equal(CamApiStatus.Success, g.SetStrValue("DeviceUserID", "LineCamera"));
                Assert.Equal(CamApiStatus.Success, g.GetStrValue("DeviceUserID", out string name));
                Assert.Equal("LineCamera", name);
            });
        }

        [Fact]
        public void GenApiRefusesUnknownFeaturesNodesAndTypes()
        {
            WithCamera(camera =>
            {
                GenApiWrapper g = camera.genApi;
                // An unknown name gives NotFound on a plain read, while GetNode reports the same
                // failure by returning null and setting the last status.
                Assert.Equal(CamApiStatus.NotFound, g.GetValue("NoSuchFeature", out long _));
                GenApiNode missing = g.GetNode("NoSuchFeature");
                Assert.Equal(CamApiStatus.NotFound, camera.GetLastStatus());
                Assert.Null(missing);
                // The cast picks the node overload, so null is refused there with InvalidParameter
                // rather than looked up as a name.
                Assert.Equal(CamApiStatus.InvalidParameter, g.SetIntValue((GenApiNode)null, 1));
                Assert.Equal(CamApiStatus.InvalidParameter, g.SetEnumStrValue("TriggerSource", "Line9"));
                // Writing a float to an enumeration feature is refused as a type mismatch even
                // though the name exists.
                Assert.Equal(CamApiStatus.InvalidParameter, g.SetFloatValue("TriggerSource", 1));
                // SensorWidth exists but is not writable, which is reported as NotWritable instead
                // of InvalidParameter.
                Assert.Equal(CamApiStatus.NotWritable, g.SetIntValue("SensorWidth", 10));
            });
            // This camera is opened with useGenICam false. Here GenApi reads give 0 with
            // GenICamError, while the CameraControl setter still succeeds.
            WithCamera(camera =>
            {
                Assert.Equal(0, camera.genApi.GetIntValue("Width"));
                Assert.Equal(CamApiStatus.GenICamError, camera.GetLastStatus());
                Assert.Equal(CamApiStatus.Success, camera.camControl.SetGain(2));
            }, 0, false);
        }

        [Fact]
        public void RenamedCameraIsFoundUnderItsNewName()
        {
            using (CameraSystem system = new CameraSystem())
            {
                // This test builds its own system instead of calling WithCamera, because it needs
                // the system again after the rename to look the camera up.
                system.Initialize();
                CameraDevice camera = null;
                system.CreateDeviceObject(1, ref camera);
                camera.Open();
                try
                {
                    Assert.Equal(CamApiStatus.Success, camera.camControl.SetUserDefinedName("Renamed"));
                    CameraInfo info = null;
                    // The camera information must show the new name straight away, without
                    // reopening.
                    system.GetCameraInformation(1, ref info);
                    Assert.Equal("Renamed", info.UserDefinedName);
                    CameraDevice found = null;
                    // A lookup by user-defined name alone, with both other criteria null, must
                    // resolve to the camera at index 1.
                    Assert.Equal(CamApiStatus.Success, system.CreateDeviceObjectFromInfo(null, null, "Renamed", ref found));
                    Assert.Equal(1, found.CamIndex);
                }
                finally
                {
                    // The new name persists on the camera, so the earlier name is written back
                    // even if an assertion above failed.
                    camera.camControl.SetUserDefinedName("DockCamera");
                }
            }
        }

        [Fact]
        public void UserSetsRestoreSavedSettingsAndTheDefaultIsLoadedAtOpen()
        {
            WithCamera(camera =>
            {
                CameraControl cc = camera.camControl;
                try
                {
                    // The gain setter results are not checked here. The test relies on the
                    // user-set commands and the Gain read-backs instead.
                    cc.SetGain(5);
                    Assert.Equal(CamApiStatus.Success, cc.ExecuteUserSetSave(CameraUserSetSelector.UserSet1));
                    cc.SetGain(10);
                    Assert.Equal(CamApiStatus.Success, cc.ExecuteUserSetLoad(CameraUserSetSelector.UserSet1));
                    Assert.Equal(5, camera.genApi.GetFloatValue("Gain"));
                    cc.SetGain(7);
                    Assert.Equal(CamApiStatus.Success, cc.ExecuteUserSetQuickSave(CameraUserSetSelector.UserSet2));
                    // The Default user set can be selected for loading but not saved over.
                    Assert.Equal(CamApiStatus.NotWritable, cc.ExecuteUserSetSave(CameraUserSetSelector.Default));

                    // After the default is set to UserSet2, reopening the camera must discard the
                    // gain of 1 set before closing and load UserSet2's 7.
                    Assert.Equal(CamApiStatus.Success, cc.SetUserSetDefault(CameraUserSetSelector.UserSet2));
                    cc.SetGain(1);
                    camera.Close();
                    camera.Open();
                    Assert.Equal(7, camera.genApi.GetFloatValue("Gain"));
                    cc.SetGain(9);
                    // This one call both saves gain 9 to UserSet3 and makes UserSet3 the default,
                    // as the reopen below shows.
                    Assert.Equal(CamApiStatus.Success, cc.ExecuteUserSetSaveAndSetDefault(CameraUserSetSelector.UserSet3));
                    camera.Close();
                    camera.Open();
                    Assert.Equal(9, camera.genApi.GetFloatValue("Gain"));
                }
                finally
                {
                    // Resetting the default in finally keeps later opens in other tests from
                    // loading a user set.
                    cc.SetUserSetDefault(CameraUserSetSelector.Default);
                }
                camera.Close();
                camera.Open();
                // With Default chosen again, a reopen brings the gain back to 0.
                Assert.Equal(0, camera.genApi.GetFloatValue("Gain"));
            });
        }

        [Fact]
        public void ParameterFileRestoresTheSettings()
        {
            // A Guid in the name keeps parallel or repeated runs from sharing one parameter file.
            string file = Path.Combine(Path.GetTempPath(), "camera-parameters-" + Guid.NewGuid() + ".txt");
            WithCamera(camera =>
            {
                CameraControl cc = camera.camControl;
                try
                {
                    cc.SetGain(7);
                    cc.SetWidth(200);
                    cc.SetDpcEntry(1, 30, 40);
                    Assert.Equal(CamApiStatus.Success, camera.SaveParameter(file));
                    cc.SetGain(1);
                    cc.SetWidth(100);
                    cc.SetDpcEntry(1, 5, 6);
                    // A plain load restores Gain and Width but not the DPC entry, so DpcEntryX
                    // stays at the 5 written after saving.
                    Assert.Equal(CamApiStatus.Success, camera.LoadParameter(file));
                    Assert.Equal(7, camera.genApi.GetFloatValue("Gain"));
                    Assert.Equal(200, camera.genApi.GetIntValue("Width"));
                    Assert.Equal(5, camera.genApi.GetIntValue("DpcEntryX"));
                    // Passing true also restores the DPC entries, bringing DpcEntryX back to the
                    // saved 30.
                    Assert.Equal(CamApiStatus.Success, camera.LoadParameter(file, true));
                    Assert.Equal(30, camera.genApi.GetIntValue("DpcEntryX"));
                    File.AppendAllText(file, "Gain[0]=1000\n");   // refused as a write would be, and nothing applied
                    // The tuple elements are evaluated left to right, so Gain is read after the
                    // failed load and must still be 7.
                    Assert.Equal((CamApiStatus.InvalidParameter, 7.0), (camera.LoadParameter(file), camera.genApi.GetFloatValue("Gain")));
                    Assert.Equal(CamApiStatus.FileNotFound, camera.LoadParameter(file + ".missing"));
                }
                finally
                {
                    // The temp file is deleted in finally so a failed assertion does not leave it
                    // behind.
                    File.Delete(file);
                }
            });
        }

        [Fact]
        public void ConnectionSettings()
        {
            // Camera 1 is used here, unlike the other WithCamera tests, which use the default
            // camera 0.
            WithCamera(camera =>
            {
                Assert.Equal(CamApiStatus.Success, camera.SetHeartbeat(true, 3000));
                // A heartbeat timeout of 10 is refused while 3000 is accepted.
                Assert.Equal(CamApiStatus.InvalidParameter, camera.SetHeartbeat(true, 10));

                Assert.Equal(CamApiStatus.Success, camera.SetMulticast(true, "239.1.2.3"));
                Assert.Equal(CamApiStatus.Success, camera.GetMulticast(out bool enable, out string address));
                Assert.True(enable);
                Assert.Equal("239.1.2.3", address);
                // The numeric overload sets the address together with two port numbers. The
                // matching GetMulticast overload must return all three unchanged.
                Assert.Equal(CamApiStatus.Success, camera.SetMulticast(true, 0xE0000102u, 5000, 5001));
                Assert.Equal(CamApiStatus.Success, camera.GetMulticast(out enable, out uint ip, out ushort scp, out ushort mcp));
                Assert.Equal((0xE0000102u, (ushort)5000, (ushort)5001), (ip, scp, mcp));
                // Disabling multicast with a zero address must read back as disabled.
                Assert.Equal(CamApiStatus.Success, camera.SetMulticast(false, 0u));
                Assert.Equal(CamApiStatus.Success, camera.GetMulticast(out enable, out ip));
                Assert.False(enable);
                // Strings that are too short, not numeric, or a well-formed address outside the
                // multicast range are all refused.
                Assert.Equal(CamApiStatus.InvalidParameter, camera.SetMulticast(true, "239.1.2"));
                Assert.Equal(CamApiStatus.InvalidParameter, camera.SetMulticast(true, "not-an-address"));
                Assert.Equal(CamApiStatus.InvalidParameter, camera.SetMulticast(true, "10.0.0.1"));

                Assert.Equal(CamApiStatus.Success, camera.ResetPort());
                // Every defined pipe value must accept both a reset and an abort.
                foreach (U3vCameraPipe pipe in Enum.GetValues(typeof(U3vCameraPipe)))
                {
                    Assert.Equal(CamApiStatus.Success, camera.ResetPipe(pipe));
                    Assert.Equal(CamApiStatus.Success, camera.AbortPipe(pipe));
                }
                // Value 3 cannot be a defined pipe, since the loop above would then have required
                // Success. An undefined value is refused.
                Assert.Equal(CamApiStatus.InvalidParameter, camera.AbortPipe((U3vCameraPipe)3));
            }, 1);
        }
    }
}
