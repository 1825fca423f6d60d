using UnityEngine;

public class ActivateSelectedCar : MonoBehaviour
{
	public GameObject[] Cars;
	public bl_MiniMap map;

    // Start is called before the first frame update
    void Start()
    {
		// An unset "Vehicle" reads as 0, and the index must fall within Cars.
		Cars[PlayerPrefs.GetInt("Vehicle")].SetActive(true);
		// The minimap follows the car's parent object, not the car itself.
		map.m_Target = Cars[PlayerPrefs.GetInt("Vehicle")].transform.parent.gameObject;
	}

    // Update is called once per frame
    void Update()
    {
        
    }
}
