using UnityEngine;

public class BustedLogic : MonoBehaviour
{
    public GameObject bike;
    public GameObject Manager;

    // The bike's touch busts the thief: it leaves the manager's Cars, which the win counts.
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == bike)
        {
            Manager.GetComponent<ScriptManager>().Cars.Remove(gameObject);
            Destroy(gameObject);
        }
    }
}
