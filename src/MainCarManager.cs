/*
 * Fronts the player car by forwarding input and queries to one CarAttributes and switching which
 * skin object is active. SetCar should be called first: it records currentCar, which ShowCarSkin
 * and HideCarSkin use, and it links the chosen skin to the attributes.
 */
using UnityEngine;

public class MainCarManager : MonoBehaviour
{
    //All car skin variations
    [SerializeField] CarSkin[] carSkin;
    [SerializeField] CarAttributes carAttributes;

    int currentCar;

    void Start()
    {
    }

    public void HideCarSkin()
    {
        carSkin[currentCar].gameObject.SetActive(false);
    }

    public void ShowCarSkin()
    {
        carSkin[currentCar].gameObject.SetActive(true);
    }

    public bool IsMoving()
    {
        return carAttributes.isMoving;
    }

    public void SetToInitValues()
    {
        carAttributes.SetCarToInitValues();
        // Hides the skin without touching speed or tuning.
        carSkin[currentCar].gameObject.SetActive(false);
    }

    public int GetRoadPointID()
    {
        return carAttributes.GetRoadPointID();
    }

    public float GetCarSpeed()
    {
        return carAttributes.currentSpeed;
    }

    public float GetCarSpeedPercentage()
    {
        // Fraction of top speed; for example, 3 / 4 gives 0.75.
        return carAttributes.currentSpeed/carAttributes.maxSpeed;
    }

    public int GetCarScore()
    {
        return carAttributes.GetCurrentScore();
    }

    public void SetCar(int id)
    {
        currentCar = id;
        carAttributes.InitCarAttributes(id);
        // Every skin is deactivated first so only the chosen one stays active; id must be a valid
        // index into carSkin and the skin arrays.
        for(int i = 0; i < carSkin.Length; i++)
        {
            carSkin[i].gameObject.SetActive(false);
        }
        carSkin[id].gameObject.SetActive(true);
        carSkin[id].SetDependencies(carAttributes, this);
    }

    public void CarAccelerate()
    {
        carAttributes.Accelerate();
    }

    public void CarBrake()
    {
        carAttributes.Brake();
    }

    public void CarTurnLeft(float multiplier)
    {
        carAttributes.TurnLeft(multiplier);
    }

    public void CarTurnRight(float multiplier)
    {
        carAttributes.TurnRight(multiplier);
    }

    public void CarEndTurn()
    {
        carAttributes.EndTurn();
    }

    public void RespawnCar()
    {
        carAttributes.RestartCar();
    }


    // Update is called once per frame
    void Update()
    {
         
    }
}
