/*
 * Handles the plane's trigger contacts. Touching the shield instance makes the plane solid and
 * lets it fall. Touching the Butterfly does the same, and also sets the dizzy state and shows a
 * psPusing effect.
 */
using UnityEngine;

public class planeCollision : MonoBehaviour {
	Rigidbody rBody;
	GameObject Data;
	public GameObject psPusing;

	scoreDanPeluru OpenScript;
	// Use this for initialization
	void Start () {
		rBody = GetComponent<Rigidbody>();

		Data = GameObject.FindGameObjectWithTag("Data");
		OpenScript = Data.GetComponent<scoreDanPeluru>();

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter(Collider hit)
	{
        if (hit.gameObject.name == "Perisai(Clone)")
		{
			GetComponent<Collider>().isTrigger = false;
			rBody.useGravity = true;
			
		}else
		if (hit.gameObject.tag == "Butterfly")
		{
			GetComponent<Collider>().isTrigger = false;
			if (cameraMotor.sound == true)
			{	GameObject.FindGameObjectWithTag("Butterfly").GetComponent<AudioSource>().Play();}
			rBody.useGravity = true;
			OpenScript.Dizzy();

			GameObject go = Instantiate(psPusing, Vector3.zero, Quaternion.identity);
            // With worldPositionStays false, the zero position becomes a local offset, which
            // places the effect on the Butterfly.
            go.transform.SetParent(GameObject.FindGameObjectWithTag("Butterfly").transform, false);
            Destroy(go, 15.0f);
			
		}
	}
}
