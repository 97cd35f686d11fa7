/*
 * Puts children back to the local position and rotation recorded on the first ResetPrefabPos call.
 */
using UnityEngine;

public class ResetPrefab : MonoBehaviour {

	GeneralScript generalScript;

	
	
	Vector3[] pozitie;
	Vector3[] rotatie;

	public void ResetPrefabPos()
	{
		// The snapshot is taken only once and is sized to the child count at that moment.
		if(pozitie == null)
		{
			pozitie = new Vector3[transform.childCount];
		rotatie = new Vector3[transform.childCount];
			
	
		for(int i =0; i<transform.childCount;i++)
		{
			pozitie[i] = transform.GetChild(i).localPosition;
			rotatie[i] = transform.GetChild(i).localEulerAngles;
		}
		}
		for(int i =0; i<transform.childCount;i++)
		{
			transform.GetChild(i).localPosition = pozitie[i];
			transform.GetChild(i).localEulerAngles = rotatie[i];
		}
	}
}
