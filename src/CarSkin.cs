/*
 * Handles the player car's trigger contacts for the active skin. It reports damage, collects coins
 * and removes struck objects through MainManager's managers. Contacts are ignored until
 * MainCarManager.SetCar links this skin to the car's attributes, and while the car is not moving.
 */
using UnityEngine;

public class CarSkin : MonoBehaviour
{
    CarAttributes carAttributes; //Car attributes reference
    MainCarManager carManager;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void SetDependencies(CarAttributes attributes,MainCarManager manager)
    {
        carAttributes = attributes;
        carManager = manager;
    }

    /// <summary>
    /// Road sides and enemy cars cause damage but stay in place. Trees, stalp and roadblocks cause
    /// damage and are destroyed. Coins are counted and destroyed.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        //trigger collider checks
        if (carAttributes != null && carAttributes.isMoving)
        {

            bool destroyObject = false;


            if (coll.transform.tag == "roadSide")
            {
                MainManager.instance.gameManager.SetCarDamageRoad();
            }

            if (coll.transform.tag == "tree")
            {
                MainManager.instance.gameManager.SetCarDamageRoad();
                destroyObject = true;
            }

            if (coll.transform.tag == "stalp")
            {
                MainManager.instance.gameManager.SetCarDamageRoad();
                destroyObject = true;
            }

            if (coll.transform.tag == "enemycar")
            {
                MainManager.instance.gameManager.SetCarDamageObstacle();
            }
            if (coll.transform.tag == "roadblock")
            {
                MainManager.instance.gameManager.SetCarDamageObstacle();
                destroyObject = true;
            }

            if (coll.transform.tag == "coin")
            {
                MainManager.instance.saveManager.totalCoins.AddToValue(1);
                destroyObject = true;

                //coin collected effect
                Vector3 tPos = Camera.main.WorldToScreenPoint(coll.transform.position);
                MainManager.instance.uiManager.AddCollectedCoin(tPos);

                //coin collect sound
                MainManager.instance.soundManager.collectCoin.PlaySound();
            }

            if (destroyObject)
            {
                Destroy(coll.transform.gameObject);
            }
            
        }
    }
}
