using UnityEngine;

public class TieScript : MonoBehaviour {

    private bool canTie;

    private Item thing = new Item();

	// Use this for initialization
	void Start () {
        canTie = false;
	}

    /// <summary>
    /// Only the most recently entered item is remembered.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Item>() != null)
        {
            canTie = true;
            thing = other.GetComponent<Item>();
        }
    }

    /// <summary>
    /// Leaving any collider, item or not, drops the current target.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        canTie = false;
        thing = null;
    }

    /// <summary>
    /// This only ever ties. Game.NewWave unties every item at the start of each wave.
    /// </summary>
    private void TieObject(Item item)
    {
        if (item.GetIsTied() == false)
        {
            Debug.Log("Use pressed");
            item.SetIsTied(true);
        }
    }
    
    // Update is called once per frame
    void Update () {
        //if player is nearby, and trying to tie, tie it
        if (Input.GetButtonDown("Use"))
        {
            // canTie is true only while an item has been entered and not yet left.
            if (canTie == true)
            {
                if (thing.GetComponent<Item>() != null)
                {
                    TieObject(thing.gameObject.GetComponent<Item>());
                }
            }
        }
	}
}
