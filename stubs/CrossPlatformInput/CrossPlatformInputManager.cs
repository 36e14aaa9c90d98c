// Stand-in for Unity Standard Assets' CrossPlatformInputManager: the on-screen joystick's axes are
// the stand-in Input's, which the host sets.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => UnityEngine.Input.GetAxis(name);
    }
}
