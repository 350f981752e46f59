/*
 * Tests how CameraSystem finds and describes cameras and how CameraDevice objects are created from
 * it, opened, closed and disposed. Each test creates a system, initialises it, optionally
 * restricted to a camera type, and then queries cameras by index or by serial, model or
 * user-defined name. Devices hold state that depends on the system, because disposing the last
 * live CameraSystem closes the devices that are still open, and a second open of the same camera
 * is refused. The unplug test drives the native library's Stub_UnplugCamera entry to remove a
 * camera and checks that the device's Removed event is raised once, and the camera is plugged back
 * in a finally block so that later tests still find it.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace Calrevia.CalreviaCamAPI.NET.Tests
{
    /// <summary>
    /// All of these tests see the same two cameras: a U3V camera at index 0 and a GEV camera at
    /// index 1.
    /// </summary>
    public class SystemTests
    {
        // The stand-in's own entry that unplugs a camera (or plugs it back).
        [DllImport("CalreviaCamApi64")]
        internal static extern int Stub_UnplugCamera(uint index, [MarshalAs(UnmanagedType.U1)] bool plugged);

        [Fact]
        public void FindsDescribesOpensAndClosesCameras()
        {
            using (CameraSystem system = new CameraSystem())
            {
                Assert.Equal(CamApiStatus.Success, system.Initialize());
                Assert.Equal(CamApiStatus.Success, system.GetNumOfCameras(out int count));
                // Two cameras are listed, so valid indices are 0 and 1;
                // RefusesSecondInitializeAndBadIndex relies on index 2 being out of range.
                Assert.Equal(2, count);

                CameraInfo info = null;
                Assert.Equal(CamApiStatus.Success, system.GetCameraInformation(1, ref info));
                Assert.Equal(CameraType.TypeGev, info.CamType);
                Assert.Equal("Calrevia", info.Manufacturer);
                Assert.Equal("CG2-320M", info.ModelName);
                Assert.Equal("GEV0000002", info.SerialNumber);
                Assert.Equal("DockCamera", info.UserDefinedName);

                CameraDevice u3v = null, gev = null;
                Assert.Equal(CamApiStatus.Success, system.CreateDeviceObject(0, ref u3v));
                Assert.Equal(CamApiStatus.Success, system.CreateDeviceObject(1, ref gev));
                Assert.Equal(CamApiStatus.Success, u3v.Open());
                // Arguments are useGenICam, the removal handle and the access mode; the GEV camera
                // is opened without GenICam, without a removal handle, for exclusive access.
                Assert.Equal(CamApiStatus.Success, gev.Open(false, null, CameraAccessMode.Exclusive));
                Assert.True(u3v.IsOpen && u3v.IsSupportIIDC2 && u3v.CamHandle != 0);
                Assert.Equal(CameraType.TypeU3v, u3v.CamType);
                Assert.Equal(CameraType.TypeGev, gev.CamType);
                Assert.False(gev.IsSupportIIDC2);

                Assert.Equal(CamApiStatus.Success, u3v.Close());
                Assert.False(u3v.IsOpen);
                // Close resets the device's state: IsOpen is false, CamType goes back to Unknown
                // and CamHandle to 0.
                Assert.Equal(CameraType.Unknown, u3v.CamType);
                Assert.Equal(0UL, u3v.CamHandle);
                // The camera is free again for a new open.
                Assert.Equal(CamApiStatus.Success, u3v.Open(true));
                // Disposing an open device closes it, as the IsOpen check that follows shows.
                u3v.Dispose();
                Assert.False(u3v.IsOpen);
                // gev stays open: the system's Dispose closes it.
            }
        }

        [Fact]
        public void LastDisposeTerminatesTheSystem()
        {
            CameraSystem first = new CameraSystem();
            CameraSystem second = new CameraSystem();
            CameraDevice camera = null;
            Assert.Equal(CamApiStatus.Success, first.Initialize());
            // The second system creates a device on initialisation done through the first, so the
            // initialised state is shared between instances; this call's status is not checked.
            second.CreateDeviceObject(0, ref camera);
            Assert.Equal(CamApiStatus.Success, camera.Open());

            first.Dispose();
            // A repeated Dispose does not count the instance down again.
            first.Dispose();
            // The camera stays open while the second system is still live.
            Assert.True(camera.IsOpen);
            // The shared state is still initialised, so Initialize on the second system is refused
            // with AlreadyInitialized.
            Assert.Equal(CamApiStatus.AlreadyInitialized, second.Initialize());
            second.Dispose();
            // Disposing the last live system closes devices that are still open.
            Assert.False(camera.IsOpen);

            using (CameraSystem again = new CameraSystem())
            {
                // After the last Dispose a fresh system can initialise again, so termination fully
                // resets the shared state.
                Assert.Equal(CamApiStatus.Success, again.Initialize());
            }
        }

        [Theory]
        [InlineData(CameraType.TypeU3v, 1, CameraType.TypeU3v)]
        [InlineData(CameraType.TypeGev, 1, CameraType.TypeGev)]
        [InlineData(CameraType.TypeAll, 2, CameraType.TypeU3v)]
        public void InitializeListsTheCamerasOfTheType(CameraType type, int expected, CameraType first)
        {
            using (CameraSystem system = new CameraSystem())
            {
                // The type filters the list; with TypeAll both cameras are listed and the U3V
                // camera comes first, at index 0.
                Assert.Equal(CamApiStatus.Success, system.Initialize(type));
                system.GetNumOfCameras(out int count);
                Assert.Equal(expected, count);
                CameraInfo info = null;
                system.GetCameraInformation(0, ref info);
                Assert.Equal(first, info.CamType);
            }
        }

        [Fact]
        public void RefusesSecondInitializeAndBadIndex()
        {
            using (CameraSystem system = new CameraSystem())
            {
                CameraDevice camera = null;
                // Creating a device before Initialize fails with NotInitialize.
                Assert.Equal(CamApiStatus.NotInitialize, system.CreateDeviceObject(0, ref camera));
                system.Initialize();
                Assert.Equal(CamApiStatus.AlreadyInitialized, system.Initialize());
                Assert.Equal(CamApiStatus.InvalidCameraIndex, system.CreateDeviceObject(2, ref camera));
                // A refused CreateDeviceObject leaves the ref argument null.
                Assert.Null(camera);
            }
        }

        [Fact]
        public void CreateDeviceObjectFromInfoMatchesEachField()
        {
            using (CameraSystem system = new CameraSystem())
            {
                system.Initialize();
                CameraDevice camera = null;
                // Arguments are serial number, model name and user-defined name; here the serial
                // number alone selects the GEV camera at index 1.
                Assert.Equal(CamApiStatus.Success, system.CreateDeviceObjectFromInfo("GEV0000002", null, null, ref camera));
                Assert.Equal(1, camera.CamIndex);
                Assert.Equal(CamApiStatus.Success, system.CreateDeviceObjectFromInfo(null, "CU3-640C", null, ref camera));
                Assert.Equal(0, camera.CamIndex);
                Assert.Equal(CamApiStatus.Success, system.CreateDeviceObjectFromInfo(null, null, "DockCamera", ref camera));
                Assert.Equal(1, camera.CamIndex);
                // Exactly one of the three criteria must be given: none, or two at once, is
                // refused with InvalidParameter.
                Assert.Equal(CamApiStatus.InvalidParameter, system.CreateDeviceObjectFromInfo(null, null, null, ref camera));
                Assert.Equal(CamApiStatus.InvalidParameter, system.CreateDeviceObjectFromInfo("GEV0000002", "CU3-640C", null, ref camera));
            }
        }

        [Fact]
        public void SecondOpenOfACameraIsRefused()
        {
            using (CameraSystem system = new CameraSystem())
            {
                system.Initialize();
                CameraDevice first = null, second = null;
                system.CreateDeviceObject(0, ref first);
                system.CreateDeviceObject(0, ref second);
                Assert.Equal(CamApiStatus.Success, first.Open());
                // Two device objects may refer to the same index, but only the first Open
                // succeeds; the second gets AlreadyOpened and stays closed.
                Assert.Equal(CamApiStatus.AlreadyOpened, second.Open());
                Assert.False(second.IsOpen);
            }
        }

        [Fact]
        public void UnpluggedCameraRaisesRemovedOnce()
        {
            using (CameraSystem system = new CameraSystem())
            using (AutoResetEvent removedEvent = new AutoResetEvent(false))
            {
                system.Initialize();
                CameraDevice camera = null;
                system.CreateDeviceObject(1, ref camera);
                int removed = 0;
                // The handler checks that the device itself is the sender and counts how many
                // times Removed is raised.
                camera.Removed += (sender, e) => { Assert.Same(camera, sender); removed++; };
                // The removal handle passed to Open is what the test waits on after the camera is
                // unplugged.
                Assert.Equal(CamApiStatus.Success, camera.Open(true, removedEvent, CameraAccessMode.Control));
                try
                {
                    Stub_UnplugCamera(1, false);
                    Assert.True(removedEvent.WaitOne(2000));
                    Assert.Equal(1, removed);
                    // After removal the device's handle is refused with InvalidCameraHandle,
                    // although the object still reports itself open until Close.
                    Assert.Equal(CamApiStatus.InvalidCameraHandle, camera.SetHeartbeat(true, 1000));
                }
                finally
                {
                    // Plugs the camera back even if an assertion failed, so that later tests still
                    // find two cameras.
                    Stub_UnplugCamera(1, true);
                }
                Assert.Equal(CamApiStatus.Success, camera.Close());
                // Neither replugging nor Close raises Removed a second time.
                Assert.Equal(1, removed);
            }
        }
    }
}
