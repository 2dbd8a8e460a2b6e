using UnityEngine;
using System;
using Newtonsoft.Json;

/*
Public class BallSaveData compiles all the data of a ball
that would need to be saved to JSON. This includes any data 
that could be modifed during runtime, as well as properties
of the ball. Position in space, value, etc. Or in the case
of the spawner it's population and accrued value. Anything 
that will result in the recreation of the object when game
data is saved.
*/

[Serializable]
public class BallSaveData
{
    public float posX;
    public float posY;
    public float velocityX;
    public float velocityY;
    /// <summary>
    /// worth holds the ball value as a long, and worthDouble holds it again as a double for values
    /// too large for a long to carry.
    /// </summary>
    public long worth;
    public double worthDouble;
    /// <summary>
    /// spawnerNumber ties a restored ball back to the spawner that made it.
    /// </summary>
    public int spawnerNumber;
}

/*
Public class BallSaveDataSimple is the simple verison of
BallSaveData in the case of the ball prefab. Properties that
rarely change are not saved due to extra weight and overhead.
*/

[Serializable]
public class BallSaveDataSimple
{
    /// <summary>
    /// Only position and owning spawner are kept, so speed and value come from the spawner when the
    /// ball is rebuilt.
    /// </summary>
    public float posX;
    public float posY;
    public int spawnerNumber;
}
