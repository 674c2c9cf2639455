/*
 * Runs a camera shake three times in a row. Run resets the counter and starts the first shake, and
 * each time all shakes complete the handler starts another, until two repeats have been made.
 */
using UnityEngine;
using ThinksquirrelSoftware.Utilities;

public class BoostShake : MonoSingleton<BoostShake>
{
    private const int ITERATIONS_NUMBER = 3;
    
    private int currentIterationsNumber;

    private void Start()
    {
        CameraShake.instance.allCameraShakesCompleted += AllCameraShakesCompleted;
    }

    protected override void OnReleaseInstance()
    {
        base.OnReleaseInstance();
        CameraShake.instance.allCameraShakesCompleted -= AllCameraShakesCompleted;
    }

    public void Run()
    {
        currentIterationsNumber = 0;
        CameraShake.Shake();
    }
   
    void AllCameraShakesCompleted() 
    {
        if(currentIterationsNumber >= (ITERATIONS_NUMBER - 1))
        {
            return;
        }
        CameraShake.Shake();
        currentIterationsNumber++;
    }
}
