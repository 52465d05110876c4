/*
 * Gives subclasses the UpdateScript on the scene object named MyUpdater.
 */
using EvklidFunctions;
using TMPro;
using UnityEngine;

public class BaseMode
{
    protected UpdateScript script;

    public BaseMode()
    {
        script = GameObject.Find("MyUpdater").GetComponent<UpdateScript>();
    }
}
