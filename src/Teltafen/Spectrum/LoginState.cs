/*
 * Eight sign-in and sign-out states, None first, valued 0 to 7.
 */
namespace Teltafen.Spectrum
{
	public enum LoginState
	{
		None,
		LoginRequest,
		LoginSuccess,
		LoginFailure,
		LogoutRequest,
		LogoutSuccess,
		LogoutFailure,
		ReturnedFromLogin
	}
}
