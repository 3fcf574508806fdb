/*
 * On start, if the first next node contains a ConnectBodyToTruck, removes it from the chain. It
 * then drives that node's GetBodyNode through start and completion with parking skipped, and
 * attaches a vehicle of connectVehicleType directly. It then completes itself, which starts the
 * remaining next nodes.
 */
using UnityEngine;

public class ForceToConnectFouNode : MissionNode {
    public VehicleType connectVehicleType;
    public override void MissionStart() {
        base.MissionStart();
        ConnectBodyToTruck[] connectNodes = nextNodes[0].transform.GetComponentsInChildren<ConnectBodyToTruck>(true);
        if (connectNodes.Length > 0) {
            Debug.Log("Find Target Next Node");
            VehicleType vehicle = VehicleType.GetVehicle(connectVehicleType, true);
            GetBodyNode getBody = nextNodes[0].gameObject.GetComponent<GetBodyNode>();
            // The node is removed before MissionComplete, so StartNextNodes no longer sees it.
            nextNodes.RemoveAt(0);
            getBody.skipParkCar = true;
            getBody.enabled = false;
            getBody.MissionStart();
            getBody.parkAre.gameObject.SetActive(false);
            connectNodes[0].ParkOK(vehicle.gameObject);
            getBody.parkAre.succeed = true;
            getBody.MissionComplete();
            Debug.Log(" Set Connect Target Next Node Finish");
        }
        else {
            Debug.Log("Can not findd Next Node Connect body");
        }
        // Completes whether or not a connect node was found.
        this.MissionComplete();
    }
    public override void MissionComplete() {
        base.MissionComplete();
        StartNextNodes();
    }
}
