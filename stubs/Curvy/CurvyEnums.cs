// Stand-in for Curvy's enums CurvyClamping, CurvyInterpolation and CurvyUpdateMethod (FluffyUnderware.Curvy).
namespace FluffyUnderware.Curvy
{
    public enum CurvyClamping { Clamp = 0, Loop = 1, PingPong = 2 }
    public enum CurvyInterpolation { Linear = 0, CatmullRom = 1 }
    public enum CurvyUpdateMethod { Update = 0, LateUpdate = 1, FixedUpdate = 2 }
}
