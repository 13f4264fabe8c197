// iTween: a small working replacement with only what the game's scripts call. MoveTo moves an object's
// y, or along a path of points, linearly over "time" seconds after "delay", and sends "onstart" when
// it starts and "oncomplete" when it ends to the object; Stop ends the object's tweens.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Hashtable args;
	Vector3[] points;
	float elapsed;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2) {
			table [args [i]] = args [i + 1];
		}
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		target.AddComponent<iTween> ().args = args;
	}

	public static void Stop (GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween> ()) {
			Destroy (tween);
		}
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float t = elapsed - Number ("delay");
		if (t < 0) {
			return;
		}
		if (points == null) {
			Vector3 from = transform.position;
			points = args.ContainsKey ("path") ? (Vector3[])args ["path"] : new [] { from, new Vector3 (from.x, Number ("y"), from.z) };
			Send ("onstart");
		}
		// Each leg between two points takes an equal share of the time.
		float p = Math.Min (1, t / Number ("time")) * (points.Length - 1);
		int i = Math.Min ((int)p, points.Length - 2);
		transform.position = points [i] + (points [i + 1] - points [i]) * (p - i);
		if (p >= points.Length - 1) {
			Destroy (this);
			Send ("oncomplete");
		}
	}

	float Number (string key)
	{
		return args.ContainsKey (key) ? Convert.ToSingle (args [key]) : 0;
	}

	void Send (string key)
	{
		if (args.ContainsKey (key)) {
			gameObject.SendMessage ((string)args [key]);
		}
	}
}
