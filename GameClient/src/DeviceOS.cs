/// <summary>
/// The two device platforms the client tells apart: iOS and Android.
/// </summary>
public enum DeviceOS
{
	iOS,
	Android
}
