/*
 * Runs the player forward with a CharacterController and lets a shot through the screen centre act
 * on objects by tag. The shot comes from the middle mouse button or the Bluetooth trigger. Trigger
 * contacts end the run, kill the player and open the menu, or collect gold into the static
 * GoldNumber that UIShow displays. Shots start the run, drop or remove traps, and on End objects
 * teleport through TpPosition while raising Speed.
 */
using UnityEngine;
using UnityEngine.UI;


public class Player : MonoBehaviour {
    private Vector3 SelfPostion;

    public Transform[] TpPosition;
   
    /// <summary>
    /// Starts at -1 so the first End shot teleports to TpPosition[0]. The guard stops at index 5,
    /// so all six jumps need six entries.
    /// </summary>
    private int TpNum = -1;
    private CharacterController Cc;
    private Rigidbody _rigidbody;
    public bool Run;
    public bool Die;
    public float Speed = 3.0f;
    /// <summary>
    /// Static so other components can read it; Start resets it to zero for each new run.
    /// </summary>
    public static int GoldNumber = 0;

    public GameObject menu;
   
	void Start () {
        Cc = GetComponent<CharacterController>();
        GoldNumber = 0;
    }
	
	
	void Update () {
        if(Run == true&&Die==false)
        {
            Cc.Move(Vector3.forward * Speed * Time.deltaTime);
           
        }

        // Applied every frame, even while stopped, as a fixed drop of 9.81 units per second rather
        // than an accelerating fall.
        Cc.Move(Vector3.down * 9.81f * Time.deltaTime);
        Shoot();
    }

    void OnTriggerEnter(Collider other)
    {

        if(other.gameObject.name == "End")
        {
            Run = false;
        }
        else if(other.gameObject.tag == "Yellow" || other.gameObject.tag == "VanishTrap" || other.gameObject.tag == "DD")
        {
            
            SelfPostion = other.gameObject.transform.position;
            Die = true;
            if (SwitchSetting.isOpenVibrate)
            {
                Handheld.Vibrate();

            }
            if (SwitchSetting.isOpenBLEVibrate)
            {
                BelmeDor.GameFactory.Instance.BLEGunVibrate();
            }
            menu.SetActive(true);
            Speed = 4f;
                
            
        }
        else if(other.gameObject.tag == "Gold")
        {
            other.gameObject.SetActive(false);
            Destroy(other.gameObject);
            GoldNumber++;
        }
    }

    private void Shoot()
    {
        if (Input.GetMouseButtonDown(2) || BelmeDor.BluetoothManager.Instance.OnButtonDown())
        {
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 30))
            {
                if (hit.collider.gameObject.tag == "Go")
                {
                    Run = true;
                    Die = false;
                    hit.collider.gameObject.SetActive(false);
                }else if(hit.collider.gameObject.tag == "GravityTrap")
                {
                    hit.collider.gameObject.AddComponent<Rigidbody>();
                }else if(hit.collider.gameObject.tag == "VanishTrap")
                {
                    // The first child is detached before the trap is destroyed 0.1 s later, so the
                    // child stays in the scene and is shown.
                    GameObject child = hit.collider.gameObject.transform.GetChild(0).gameObject;
                    child.transform.parent = null;
                    if (child)
                    {
                        child.SetActive(true);
                    }

                    Destroy(hit.collider.gameObject,0.1f);
                }
                else if(hit.collider.gameObject.tag == "End")
                {
                    if(TpNum < 5)
                    {
                        Tp(TpNum += 1);
                    }
                    // Speed rises on every End shot, including after the teleports are used up.
                    ChangeSpeed();

                }
                else if(hit.collider.gameObject.tag == "DD")
                {
                    Destroy(hit.collider.gameObject,0.1f);
                }
                
            }
        }
    }

    private void Spawn()
    {
        if(Die == true)
        {
            GameAdapter.currentGameInstance.restartGame();
            
        }
    }

    private void Tp(int TpNumber)
    {
        transform.position = TpPosition[TpNumber].position;
    }

    private void ChangeSpeed()
    {
        Speed++;
    }
}
