/*
 * Button handler that moves the object named Player to TelePoint's position and calls
 * TelePanelControl. If the player's AR flag is set, it restarts AR through StartAR.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeleprotBTN : MonoBehaviour
{
    public GameObject TelePoint;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
       {            
            AddScript();
        });
    }

    void Update()
    {
        
    }

    public void AddScript()
    {
        // Find looks the player up by name each time it is clicked.
        GameObject Player = GameObject.Find("Player");

        Player.transform.position = TelePoint.transform.position;
        Player.GetComponent<PlayerMenuController>().TelePanelControl();
        if (Player.GetComponent<PlayerMenuController>().AR)
        {
            Player.GetComponent<PlayerMenuController>().StartAR();
        }
    }
}
