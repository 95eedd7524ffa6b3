using UnityEngine;
using UnityEngine.UI;

public class inputfieldscript : MonoBehaviour
{
    private GameObject multisceneobject;
    // Start is called before the first frame update
    void Start()
    {
        multisceneobject = GameObject.FindGameObjectWithTag("multisceneobject");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void DoOnEndEdit()
    {
        multisceneobject.GetComponent<multiscenescript>().SetGalaxyID(int.Parse(GetComponent<InputField>().text));
        Destroy(GameObject.FindGameObjectWithTag("GalaxySpawnVisuals"));
        Destroy(GameObject.FindGameObjectWithTag("StarParent"));
        Vector3 targetpos = new Vector3(
            GameObject.FindGameObjectWithTag("MainCamera").transform.position.x,
            GameObject.FindGameObjectWithTag("MainCamera").transform.position.y,
            GameObject.FindGameObjectWithTag("MainCamera").transform.position.z + 10);
    }
}
