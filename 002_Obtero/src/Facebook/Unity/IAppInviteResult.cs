// Stand-in for the Facebook SDK (a sign-in service that can't be had here): the app invite result; it sits here beside the SDK's other result types.
namespace Facebook.Unity
{
    public interface IAppInviteResult : IResult
    {
    }
}
