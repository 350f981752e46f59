using System;
using Calrevia.CalreviaCamAPI.NET;

// Finds the cameras, prints their information, opens the first one and closes it again.
class Program
{
    static int Main()
    {
        using (CameraSystem system = new CameraSystem())
        {
            CamApiStatus status = system.Initialize(CameraType.TypeAll);
            if (status != CamApiStatus.Success)
            {
                Console.WriteLine("Initialize: " + status);
                return 1;
            }
            system.GetNumOfCameras(out int count);
            Console.WriteLine(count + " camera(s)");
            for (int i = 0; i < count; i++)
            {
                CameraInfo info = null;
                system.GetCameraInformation(i, ref info);
                Console.WriteLine("  [{0}] {1} {2} {3} S/N {4} \"{5}\"", i, info.CamType, info.Manufacturer,
                                  info.ModelName, info.SerialNumber, info.UserDefinedName);
            }

            CameraDevice camera = null;
            status = system.CreateDeviceObject(0, ref camera);
            if (status == CamApiStatus.Success) status = camera.Open();
            if (status != CamApiStatus.Success)
            {
                Console.WriteLine("Open: " + status);
                return 1;
            }
            Console.WriteLine("Opened camera 0: " + camera.CamType);
            camera.Close();
        }
        return 0;
    }
}
