// Stand-in for the Adman audio-ad SDK's data types, which src/Adman/AdmanPlayer.cs names; nothing
// calls their members, so they are empty.
namespace Adman
{
    public class AdmanData
    {
    }

    public class AdmanId
    {
    }

    public class UserId
    {
    }
}
