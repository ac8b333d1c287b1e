/*
 * Shows one ride's name, capacity, runtime and upgrade prices, and buys upgrades with the funds
 * held on the object named UIManager. Each frame it enables an upgrade button and colors its price
 * green only while the funds cover the next price, which grows with the ride's upgrade count.
 * Buying charges that price, then asks the ride to upgrade, which raises the counter and so the
 * next price.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InfoPanel : MonoBehaviour
{
    public TMP_Text Name;
    public TMP_Text Info;
    public Ride ride;

    //Upgrades
    public TMP_Text CapCost;
    public TMP_Text SpeedCost;
    public Button UpSpeed;
    public Button UpCap;

    private UIManager uim;
    private int baseUpgradeCostSpeed = 200;
    private int baseUpgradeCostCap = 400;
    


    void Start()
    {
        uim = GameObject.Find("UIManager").GetComponent<UIManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // The capacity price is 400 per level plus 50 × (2^n − 1): 400 at n=0, 850 at n=1, 1350 at
        // n=2.
        if (uim.funds >= baseUpgradeCostCap * (ride.capUpgradeCounter+1) + (int)(50 * (Mathf.Pow(2, ride.capUpgradeCounter) - 1))) {
            CapCost.color = Color.green;
            UpCap.interactable = true;
        }
        else
        {
            CapCost.color = Color.red;
            UpCap.interactable = false;
        }
        // The speed price is 200 per level plus 10 × (2^n − 1): 200, 410 and 630 for n = 0, 1 and
        // 2.
        if (uim.funds >= baseUpgradeCostSpeed * (ride.speedUpgradeCounter+1) + (int)(10 * (Mathf.Pow(2, ride.speedUpgradeCounter) - 1))) {
            SpeedCost.color = Color.green;
            UpSpeed.interactable = true;
        }else
        {
            SpeedCost.color = Color.red;
            UpSpeed.interactable = false;
        }

    }

    public void updatePanel(Ride ride) {
        Name.text = ride.ridename;
        Info.text = "Ride Capacity: \n" + ride.rideCapacity.ToString() + " visitors \n\nRuntime: \n" + ride.runTime.ToString("F2") + " seconds";
        CapCost.text = ((baseUpgradeCostCap * (ride.capUpgradeCounter+1) + (int)(50 * (Mathf.Pow(2, ride.capUpgradeCounter) - 1)))).ToString() + " $";
        SpeedCost.text = ((baseUpgradeCostSpeed * (ride.speedUpgradeCounter+1) + (int)(10 * (Mathf.Pow(2, ride.speedUpgradeCounter) - 1)))).ToString()+ " $";
    }

    //Improve Capacity of ride.
    public void upCap() {
        uim.funds = uim.funds - (baseUpgradeCostCap * (ride.capUpgradeCounter+1) + (int)(50 * (Mathf.Pow(2, ride.capUpgradeCounter) - 1)));

        ride.updateCapacity(1);
    }
    public void upSpeed()
    {
        uim.funds = uim.funds - (baseUpgradeCostSpeed * (ride.speedUpgradeCounter+1) + (int)(10 * (Mathf.Pow(2, ride.speedUpgradeCounter) - 1)));

        // Each speed upgrade cuts the current runtime by 10%, e.g. from 10 s to 9 s, then to 8.1
        // s.
        ride.updateSpeed(-(ride.runTime*0.1f));
    }
}
