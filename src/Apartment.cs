/*
 * Lists the NPCs who live in an apartment.
 */
using UnityEngine;

public class Apartment : MonoBehaviour
{
    public Npc[] roomers;
}
