/*
 * Abstract Unity component; each subclass must implement all four state hooks.
 */
using UnityEngine;

public abstract class BaseState : MonoBehaviour
{
    public  abstract void OnActive();
    public  abstract void OnDeactive();
    public  abstract void OnPause();
    public  abstract void OnUpdate();
}
