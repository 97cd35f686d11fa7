/*
 * Keeps the run's static Score, resets it to zero on Awake, and shows it on the "Score" text every
 * frame.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
    
    private TextMesh coinsText;
    public static int Score;

    void Awake()
    {
        coinsText = GameObject.Find("Score").GetComponent<TextMesh>();

        Score = 0;
    }

    void Update()
    {
        coinsText.text = Score + " $";
    }

}
