/*
 * Takes die rolls from DicePlus devices and handles the Escape or back key for the menu. Start
 * registers this object with the connector and the connection manager, and each die that connects
 * gets it as its listener. onRoll stores a valid face in DP_newdice. While the main menu is
 * hidden, LateUpdate passes that face through diceInput into lastThrowVal, which callers read with
 * GetLTV and didRoll. The back key steps back through the menu pages by sending OnClick to button
 * objects, and quits from the splash screen.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class InputManager : EmptyDicePlusListener, IDicePlusConnectorListener {

	public Transform target;
	public float distance = 10.0f;
	public float minDist = 0.5f;
	public float maxDist = 4.5f;
	public float rotCamDist = 4.0f;
	
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	
	public float zoomSpeed = 10.0f;
	
	public int yMinLimit = -20;
	public int yMaxLimit = 80;
	public int cur_yMaxLimit = 90;
	
	public float touchMoveMargin = 4.0f;

	public GameObject[] TapsBroadcaster;

	public float x = 0.0f;
	public float y = 0.0f;
	
   private bool tapProcessed;
   private bool oneTime = true;
   private bool touched0;
   private bool moved;

   private Vector2 touchPosition;

   private float touchesDist;
   private Vector2 touchesMidp;

   private Vector3 xVec;
   private Vector3 yVec;

   public int lastThrowVal;
   public camMode camera_mode = camMode.cmRotate;
   private camMode prev_cm;
  

   private bool lockZoom = false;
   private bool lockMove = false;
   private bool lockRotate = false;
   
  

   private main_manu menus;
   public Camera mainCamera;
   
   [SerializeField]
   public GameObject mainMenu;

   [SerializeField]
   public GameObject showMenuAbstractButton;
   
   [SerializeField]
   public GameObject showSplashScreenAbstractButton;
   
   [SerializeField]
   public MenuScreen splashScreen;
   
   private float backButtonWaitTime;
   
   [SerializeField]
   public GameObject settingsMenuPage;
   
   [SerializeField]
   public GameObject quitMenuPage;
   
   [SerializeField]
   public GameObject goBackSettingsMenuPageButton;
   
   [SerializeField]
   public GameObject goBackQuitMenuPageButton;
   
   private int DP_dice = -1;
   private bool DP_didRoll = false;
   private int DP_newdice = -1;
   private bool DP_newroll = false;

  	public void Start() 
  	{
  		DicePlusConnector.Instance.registerListener(this);
		DicePlusConnectionManager.Instance.registerRollerListener(this);
  	}
  	
  	public override void onNewDie(DicePlus dicePlus) 
  	{
	}

    public override void onScanFinished(bool fail) 
    {
    }

    public override void onScanStarted() 
    {
    }

	public override void onConnectionLost(DicePlus dicePlus) 
	{
	}

    public override void onConnectionEstablished(DicePlus dicePlus) 
    {
		// Registers this object as the listener of each die as it connects.
		dicePlus.registerListener(this);
	}

    public override void onConnectionFail(DicePlus dicePlus, string excpMsg) 
    {
	}	
	
	public void onConnectionFailed(DicePlus dicePlus, int errorCode, string excpMsg)
	{
	}

	public override bool didRoll()
	{
		return DP_didRoll;
	}

	public override void ResetLTV()
	{
		lastThrowVal = 0;
	}

	public override int GetLTV()
   	{
		return lastThrowVal;
   	}
	
	public override void LateUpdate () 
    {
    
    // Dividing by timeScale makes the back-button delay count real time even when the game is
    // slowed; it stands still when time is paused.
    backButtonWaitTime += Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime/Time.timeScale;
    
     // The 0.25 s wait stops a held key from firing on consecutive frames; the timer is reset only
     // when a press is acted on.
     if(mainMenu &&  Input.GetKey(KeyCode.Escape)&& backButtonWaitTime > 0.25f)
    {
    	if(Application.platform == RuntimePlatform.Android||Application.platform == RuntimePlatform.WindowsEditor||Application.platform == RuntimePlatform.WindowsPlayer)
    	{
    		backButtonWaitTime = 0.0f;
    		// The branches are tried in this order: open the hidden menu, return to the splash
    		// screen, close the settings page, close the quit page, and only then quit.
    		if(!mainMenu.activeSelf)
    		{
    			showMenuAbstractButton.SendMessage ("OnClick", null, SendMessageOptions.DontRequireReceiver);
    			return;
    		}
    		else  if(MenuScreen.GetCurrentMenuScreen() != splashScreen)
            {
            	showSplashScreenAbstractButton.SendMessage ("OnClick", null, SendMessageOptions.DontRequireReceiver);
            	return;
            }
            else if(settingsMenuPage.activeSelf)
            {
            	goBackSettingsMenuPageButton.SendMessage ("OnClick", null, SendMessageOptions.DontRequireReceiver);
            	return;
            }
            else if(quitMenuPage.activeSelf)
            {
            	goBackQuitMenuPageButton.SendMessage ("OnClick", null, SendMessageOptions.DontRequireReceiver);
            	return;
            }
	        else
	        {
	        	Application.Quit();
	        }
	    }
    }
    
   	 // While the menu is shown, a roll stays pending in DP_newdice and is picked up on the first
   	 // frame after the menu closes.
   	 if(mainMenu && mainMenu.activeSelf)
	    return;
	 
	lastThrowVal =  diceInput(lastThrowVal);
  }

  /// <summary>
  /// Returns the previous value unless a roll is pending. A pending roll is consumed once, so
  /// didRoll is true for that one frame only. Example: onRoll stores 4, so the next call returns 4
  /// with DP_didRoll true, and the call after that returns 4 again with DP_didRoll false. A face of
  /// 255 is turned into -1.
  /// </summary>
  private int diceInput(int lastThrowVal)
  {
    DP_dice = lastThrowVal;
    DP_didRoll = false;
    if(DP_newdice != -1)
    {
    	DP_dice = DP_newdice;
    	DP_newdice = -1;
    	DP_didRoll = DP_newroll;
    	DP_newroll = false;
    }
    if(DP_dice == 255)
    	DP_dice = -1;
    return DP_dice;
  }

  public override void onRoll(DicePlus dicePlus, long time, int duration, int face, int valid, string error) 
  {
  		// Only rolls reported with valid equal to 0 are kept; all others are ignored.
  		if(valid == 0)
  		{
			DicePlusSystemAnimation.Instance.stopAnimation();
			DP_newdice = face;
			DP_newroll = true;
		}
  }

   private void OnTap (TapGesture gesture)
	{
         Ray ray;
         ray = mainCamera.ScreenPointToRay(gesture.Position);
         // Only the first TapsBroadcaster entry is used, and it must carry a pionki_manager, which
         // gets the ray through the tap position.
         TapsBroadcaster[0].GetComponent<pionki_manager>().RayCheck(ray);
 	}
 	
 	public void onBluetoothStateChanged (DicePlusConnector.BluetoothState state) {
	}
}
