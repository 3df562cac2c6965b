// Stand-in for the Facebook SDK (a sign-in service that can't be had here): the types of it that name nothing of the game; FB itself is in 002_Obtero/src/Facebook/Unity because it answers through the SDK types kept there.
namespace Facebook.Unity
{
	/// <summary>The token of a Facebook login; the stand-in never logs in, so none is made.</summary>
	public class AccessToken
	{
	}

	public interface IFacebook
	{
	}

	public interface IFacebookCallbackHandler
	{
	}
}
