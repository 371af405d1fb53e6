/*
 * A trigger at a destination that passes arrivals to AICharacters. The first drug dealer to enter
 * is held idle, and each later dealer starts the meeting for itself and for that first dealer.
 * Other characters go straight to reachDestination.
 */
using UnityEngine;

public class AILocation : MonoBehaviour {

    Collider FirstDrugDealer;
    int counter;

    void OnTriggerEnter(Collider C)
    {

        if (C.gameObject.CompareTag("DrugDealer"))
        {
            if(counter > 0)
            {
                C.gameObject.GetComponent<AICharacters>().reachDestination(gameObject);
                FirstDrugDealer.gameObject.GetComponent<AICharacters>().reachDestination(gameObject);
            }
            else
            {
                FirstDrugDealer = C;
                C.gameObject.GetComponent<AICharacters>().Idle();
            }
            counter++;
        }
        else if (C.gameObject.GetComponent<AICharacters>())
        {
            C.gameObject.GetComponent<AICharacters>().reachDestination(gameObject);
        }
    }
}
