/*
 * Builds a decorative star for the menu at Start. It gets a random colour drawn with an unlit
 * colour shader and a random name. It also gets between one and nine child planets spaced along x,
 * each with its own random name and an unlit texture shader.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class Starsystemscript_MENU_ : MonoBehaviour
{
    /// <summary>
    /// Holds the spawned planets and is filled only by CreatePlanets.
    /// </summary>
    private List<GameObject> planets = new List<GameObject>();

    string starname;
    Color c;

    public GameObject PlanetTemplate;

    int planetamount;

    string Randomnamegen()
    {
        string[] vowels = {
            "a",
            "e",
            "i",
            "o",
            "u"
        };

        string[] consonants =
        {
            "b",
            "c",
            "d",
            "f",
            "g",
            "h",
            "j",
            "k",
            "l",
            "m",
            "n",
            "p",
            "r",
            "s",
            "t",
            "v",
            "w"
        };

        string[] others =
        {
            "q",
            "x",
            "y",
            "z",
            "_"
        };

        string[] romannumerals =
        {
            "I",
            "II",
            "III",
            "IV",
            "V",
            "VI",
            "VII",
            "VIII",
            "IX",
            "X"
        };

        string[] additionalchars =
        {
            "minor",
            "major",
            "prime",
            "alpha",
            "beta",
            "gamma",
            "delta"
        };

        string final = "";

        // This gives 3 to 7 characters, since the integer Range excludes its upper bound.
        int namelength = Random.Range(0, 5) + 3;
        // For each character, a vowel is chosen when the first roll is 4 to 9 (60%). Otherwise a
        // consonant is chosen when the second roll is 6 to 19 (0.4 × 14/20 = 28%). Otherwise the
        // character is one of q, x, y, z or an underscore (12%).
        for (int i = 0; i < namelength; i++)
        {
            //Add random vowel
            if (Random.Range(0, 10) > 3)
            {
                //Choose random vowel
                final += vowels[Random.Range(0, vowels.Length)];
            }
            else if (Random.Range(0, 20) > 5)
            {
                //Choose random consonant
                final += consonants[Random.Range(0, consonants.Length)];
            }
            else
            {
                //Other characters
                final += others[Random.Range(0, others.Length)];
            }
        }

        // A roman numeral is added with 5% chance and a suffix word with 2.5% (5 of 200); both can
        // be added, with the numeral first.
        if (Random.Range(0, 100) < 5)
        {
            final += " ";
            final += romannumerals[Random.Range(0, romannumerals.Length)];
        }
        if (Random.Range(0, 200) < 5)
        {
            final += " ";
            final += additionalchars[Random.Range(0, additionalchars.Length)];
        }

        return final;
    }

    private void CreatePlanets()
    {
        // Range(1, 10) gives 1 to 9 planets.
        planetamount = Random.Range(1, 10);

        for (int i = 0; i < planetamount; i++)
        {
            GameObject g = Instantiate(PlanetTemplate);
            g.transform.parent = transform.GetComponent<Transform>().transform;
            // Planets sit at x = 20, 30, 40 and so on in world space, e.g. the fourth (i = 3) at x
            // 50.
            g.GetComponent<Transform>().position = new Vector3((i * 10) + 20, 0, 0);
            g.name = Randomnamegen();
            g.GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Texture");

            planets.Add(g);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        c = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 0.0f);

        GetComponent<Renderer>().material.color = c;
        GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Color");

        starname = Randomnamegen();

        CreatePlanets();
        gameObject.name = starname;
    }
}
