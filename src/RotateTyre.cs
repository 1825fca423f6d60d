using UnityEngine;

public class RotateTyre : MonoBehaviour
{
	public GameObject[] tyres;

	float speed = 300f;

	// Start is called before the first frame update
	void Start()
    {
		
    }

    // Update is called once per frame
    void Update()
    {
		for (int i = 0; i < tyres.Length; i++)
		{
			// Spins each tyre about local X at 600 degrees per second, independent of frame rate.
			tyres[i].transform.Rotate(2*Time.deltaTime * speed, 0, 0);
		}
	}
}
