/*
 * A coin pickup: when the Player enters its trigger, it adds to both coin counters, fades and
 * moves away with iTween, then destroys itself.
 */
using UnityEngine;

public class CoinsManager : MonoBehaviour {

    int scoreValue = 5;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Disabling the collider first stops a second trigger from paying out twice.
            transform.GetComponent<SphereCollider>().enabled = false;
            ScoreManager.Score += scoreValue;
	        GeneralScript.totalCoinsForSpent += scoreValue;
            iTween.FadeTo(gameObject,0,0.2f);
            iTween.MoveTo(gameObject,new Vector3(transform.position.x+6,transform.position.y+6,transform.position.z),0.5f);

            Invoke("destroytheobj", 0.25f);
        }
    }

    void destroytheobj()
    {
        Destroy(gameObject);
    }

}
