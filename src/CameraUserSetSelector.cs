/*
 * Selects the Default user set (0) or one of fifteen numbered user sets whose codes match their
 * names, UserSet1 = 1 through UserSet15 = 15.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraUserSetSelector : int
    {
        Default = 0,
        UserSet1 = 1,
        UserSet2 = 2,
        UserSet3 = 3,
        UserSet4 = 4,
        UserSet5 = 5,
        UserSet6 = 6,
        UserSet7 = 7,
        UserSet8 = 8,
        UserSet9 = 9,
        UserSet10 = 10,
        UserSet11 = 11,
        UserSet12 = 12,
        UserSet13 = 13,
        UserSet14 = 14,
        UserSet15 = 15,
    }
}
