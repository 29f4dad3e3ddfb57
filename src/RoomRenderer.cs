/*
 * Keeps only the room the player stands in active, choosing it by the name of the Floor-tagged
 * object the body collides with. Start removes the component outside the listed scenes and
 * collects the door labels. One second later it hides every room but the initial one and sets
 * Loaded, and collisions are ignored until then. Hallway floors reveal the hallway rooms, door
 * labels and time trial without hiding other rooms.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class RoomRenderer : MonoBehaviour 
{
    public bool UseRoomRenderer = true;
    public GameObject InitialRoom;
    public bool HideRoomsNamesOnStart = true;
    List<string> RoomNames = new List<string>();
    public List<GameObject> Rooms;
    public List<GameObject> Floors;
    public GameObject TimeTrial;
    private string CurrentRoom;
    GameObject[] DoorTexts;
    private static string[] ScenesUsedIn = new string[]
    {
        "Game",
        "Classroom"
    };

    private void Start()
    {
        // Outside these scenes the component removes itself and returns before any setup.
        if (!ScenesUsedIn.Contains(Application.loadedLevelName))
        {
            Destroy(this);
            return;
        }

        if (UseRoomRenderer)
        {
            DoorTexts = GameObject.FindGameObjectsWithTag("DoorText");
            if (Rooms != null && Rooms.Count > 0)
            {
                Rooms.ForEach(r => RoomNames.Add(r.name));
            }
            Invoke("HideAllRooms", 1);
            
            if (HideRoomsNamesOnStart)
            {
                DoorTexts.ToList().ForEach(d => d.SetActive(false));
            }
        }
    }

    private void HideAllRooms()
    {
        foreach (var room in Rooms)
        {   
            if (room != InitialRoom)
                room.SetActive(false);
        }
        if (TimeTrial)
            TimeTrial.SetActive(false);
        Loaded = true;
    }

    private void LoadAllRooms()
    {
        Rooms.ForEach(r => r.SetActive(true));
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Floor" && Loaded)
        {
            // Comparing with CurrentRoom skips repeat work while the player keeps touching the
            // same floor.
            if (CurrentRoom != collision.gameObject.name)
            {   
                CurrentRoom = collision.gameObject.name;
                // A floor named KitchenFloor maps to the room Kitchen. Every occurrence of Floor
                // is removed, so a floor's name must be its room's name plus Floor.
                var roomName = CurrentRoom.Replace("Floor", string.Empty);
                if (roomName == "Hallway" || roomName == "HallwayRun")
                {
                    if (TimeTrial)
                        TimeTrial.SetActive(true);
                    DoorTexts.ToList().ForEach(d => d.SetActive(true));
                    foreach (var r in Rooms)
                    {
                        if (r.name.Contains("Hallway"))
                            r.SetActive(true);
                    }
                }
                else
                {
                    foreach (var r in Rooms)
                    {
                        if (r.name == roomName)
                        {
                            Debug.Log(string.Format("Activate {0}", r.name));
                            r.SetActive(true);
                        }
                        else
                        {
                            Debug.Log(string.Format("Deactivate {0}", r.name));
                            // Rooms are matched by exact name, so every other room, hallways
                            // included, is switched off here.
                            r.SetActive(false);
                        }
                    }
                    DoorTexts.ToList().ForEach(d => d.SetActive(false));
                }
            }
        }

    }
    /// <summary>
    /// Stays false when UseRoomRenderer is off, because HideAllRooms is then never scheduled. This
    /// keeps OnCollisionEnter away from the unset DoorTexts.
    /// </summary>
    bool Loaded;
}
