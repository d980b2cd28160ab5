// Stand-in for the DICE+ SDK's IDicePlusConnectorListener (a Bluetooth die's Unity SDK): hears about
// scanning for dice and about dice connecting and disconnecting.
public interface IDicePlusConnectorListener
{
	void onNewDie(DicePlus dicePlus);
	void onScanFinished(bool fail);
	void onScanStarted();
	void onConnectionLost(DicePlus dicePlus);
	void onConnectionEstablished(DicePlus dicePlus);
	void onConnectionFailed(DicePlus dicePlus, int errorCode, string excpMsg);
	void onBluetoothStateChanged(DicePlusConnector.BluetoothState state);
}
