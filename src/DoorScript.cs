/*
 * Every frame, raises this object 10 units above its start while Button1's hold button and the
 * toggle buttons on Button2 and Button3 are all active, and snaps it back otherwise.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    public GameObject Button1;
    public GameObject Button2;
    public GameObject Button3;
    private Vector3 starting;

    // Start is called before the first frame update
    void Start()
    {
        // Captured once, so both the raised and resting positions are fixed offsets from here.
        starting = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Button1.GetComponent<ButtonInteraction>().active == true
            && Button2.GetComponent<ButtonInteraction1>().active == true
            && Button3.GetComponent<ButtonInteraction1>().active == true)
        {
            transform.position = starting+new Vector3(0,10,0);
        }
        else
        {
            if(transform.position != starting)
                {transform.position = starting;}
        }
    }
}
