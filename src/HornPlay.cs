using UnityEngine;
using UnityEngine.UI;

public class HornPlay : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {

	}

    // Update is called once per frame
    void Update()
    {
        
    }

	/// <summary>
	/// Needs an AudioSource on this object, and each press restarts the clip.
	/// </summary>
	public void PeepButton()
	{
		GetComponent<AudioSource>().Play();
	}
}
