/*
 * Keeps a list of HitRing instances behind the static Singleton, which the first enabled instance
 * claims and later ones leave unchanged. AddRing ignores duplicates, so HitRing's call on every
 * frame leaves one entry per ring.
 */
using System.Collections.Generic;
using UnityEngine;

public class RingManager : MonoBehaviour
{
    public static RingManager Singleton;
    public List<HitRing> Rings = new List<HitRing>();
    public void OnEnable()
    {
        if (Singleton == null)
        {
            Singleton = this;
        }
    }

    public void AddRing(HitRing ring)
    {
        if (!Rings.Contains(ring))
        {
            Rings.Add(ring);
        }
    }

    public void RemoveRing(HitRing ring)
    {
        Rings.Remove(ring);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
