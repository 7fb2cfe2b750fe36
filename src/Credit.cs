/*
 * Lays out one block of credits. Setting Data puts the title text into the title font, clones the
 * person template once per name, and places each clone directly below the line before it. Lines
 * holds the title and the clones in top-to-bottom order, and Bounds merges their renderer bounds.
 * Assigning Data again destroys the earlier clones but keeps reusing the same title object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Credit : MonoBehaviour
{
    public exSpriteFont title;
    public exSpriteFont person;
    public float lineSpacing;

    /// <summary>
    /// Clones made for the current data, replaced on every Data assignment.
    /// </summary>
    exSpriteFont[] people;
    CreditData data;

    public CreditData Data
    {
        get
        {
            return data;
        }
        set
        {
            // Lines stays null until Data is first set and is reused afterwards; the people of the
            // previous data are destroyed.
            if (Lines == null)
            {
                Lines = new List<exSpriteFont>();
            }
            else
            {
                for (int i = 0; i < people.Length; i++)
                {
                    Destroy(people[i].gameObject);
                }
                Lines.Clear();
            }
            data = value;
            title.text = data.title;
            people = new exSpriteFont[data.people.Length];
            Lines.Add(title);
            // The mesh is rebuilt now so that the title's renderer bounds match the new text
            // before the first name is placed under it.
            title.ForceUpdateMesh(title.meshFilter.sharedMesh);
            for (int i = 0; i < data.people.Length; i++)
            {
                people[i] = Instantiate(person) as exSpriteFont;
                people[i].text = data.people[i];
                people[i].ForceUpdateMesh(people[i].meshFilter.sharedMesh);
                // Drop below the line above by both half-heights plus lineSpacing, e.g. extents 0.5
                // and 0.3 with spacing 0.2 give 1.0.
                people[i].transform.position = Lines[i].transform.position +
                    (Lines[i].GetComponent<Renderer>().bounds.extents.y + people[i].GetComponent<Renderer>().bounds.extents.y
                    + lineSpacing) * -Vector3.up;
                // Each line is added only after it has been placed, so Lines[i] is always the line
                // just above clone i, with the title at index 0.
                Lines.Add(people[i]);
            }
        }
    }

    public List<exSpriteFont> Lines
    {
        get;
        private set;
    }

    public Bounds Bounds
    {
        get
        {
            Bounds ret = new Bounds();
            // Starting from the first line's bounds keeps the default zero-size box at the origin
            // out of the result. With no lines, the result is that empty box.
            if (Lines.Count > 0)
            {
                ret = Lines[0].GetComponent<Renderer>().bounds;
            }
            for (int i = 1; i < Lines.Count; i++)
            {
                ret.Encapsulate(Lines[i].GetComponent<Renderer>().bounds);
            }
            return ret;
        }
    }
}
