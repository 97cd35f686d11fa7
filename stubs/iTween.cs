// Stand-in for the iTween tween library: MoveTo and FadeTo add a component to the target that moves it,
// or fades its Renderer's material alpha, linearly over the time given.
using UnityEngine;

public class iTween : MonoBehaviour {

	System.Action<float> step;
	float time, elapsed;

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Vector3 from = target.transform.position;
		Add(target, time, k => target.transform.position = from + (position - from) * k);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Material material = target.GetComponent<Renderer>().material;
		float from = material.color.a;
		Add(target, time, k => material.color.a = from + (alpha - from) * k);
	}

	static void Add(GameObject target, float time, System.Action<float> step)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.time = time;
		tween.step = step;
	}

	void Update () {
		elapsed += Time.deltaTime;
		float k = System.Math.Min(elapsed / time, 1);
		step(k);
		if (k == 1) enabled = false;
	}
}
