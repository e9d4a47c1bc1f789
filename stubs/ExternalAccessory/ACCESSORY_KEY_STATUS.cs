// Stand-in for the ExternalAccessory plug-in: the key status the native side reports as a number.
public enum ACCESSORY_KEY_STATUS : uint
{
	KEY_UP = 0,
	KEY_DOWN = 1
}
