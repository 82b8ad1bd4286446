using UnityEngine;

public class Item : MonoBehaviour {

    //used to give the bear the name instead of a string.
    public string itemName;

    //flag used by tie script
    public bool isTied;
    //used by bear script.
    public bool isCleared;

    /// <summary>
    /// Stops repeated particle hits from scheduling more than one Inactive call.
    /// </summary>
    private bool isTouched;

	// Use this for initialization
	void Start () {
        isTied = false;
        isCleared = false;
        isTouched = false;
	}

    //sets IsTied.  used by tied script.
    public void SetIsTied(bool newBool)
    {
        isTied = newBool;
    }

    public void SetIsCleared(bool newBool)
    {
        isCleared = newBool;
    }

    public bool GetIsTied()
    {
        return isTied;
    }

    public bool GetIsCleared()
    {
        return isCleared;
    }

    /// <summary>
    /// Resets isTouched, so a later hit can schedule another check.
    /// </summary>
    private void Inactive()
    {
        if (!isTied)
        {
            SetIsCleared(true);
            gameObject.SetActive(false);
        }
        isTouched = false;
    }

    /// <summary>
    /// The half-second delay means an item tied shortly after the water hits it still survives.
    /// </summary>
    private void OnParticleCollision(GameObject other)
    {
        float inactiveDelay = 0.5f;

        if (isTouched == false)
        {
            Invoke("Inactive", inactiveDelay);
            isTouched = true;
        }
    }

    // Update is called once per frame
    void Update () {

	}
}
