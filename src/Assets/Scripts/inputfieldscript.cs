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
    /// <summary>
    /// Applies a typed galaxy id, then destroys the tagged galaxy visuals and star parent whether
    /// or not the text parsed.
    /// </summary>
    public void DoOnEndEdit()
    {
        int galaxyid;
        if (int.TryParse(GetComponent<InputField>().text, out galaxyid))//an empty or non-numeric entry keeps the galaxy id
        {
            multisceneobject.GetComponent<multiscenescript>().SetGalaxyID(galaxyid);
        }
        Destroy(GameObject.FindGameObjectWithTag("GalaxySpawnVisuals"));
        Destroy(GameObject.FindGameObjectWithTag("StarParent"));
        Vector3 targetpos = new Vector3(
            GameObject.FindGameObjectWithTag("MainCamera").transform.position.x,
            GameObject.FindGameObjectWithTag("MainCamera").transform.position.y,
            GameObject.FindGameObjectWithTag("MainCamera").transform.position.z + 10);
    }
}
