// Host-only: plays the AI graph assets (behaviour trees the engine's graph package runs) of the
// buyers, the thief and the passers-by. A graph only moves its object between points, keeps the
// Blackboard's current point, plays the walk/idle clips and calls the scripts' public steps in the
// graph's order; every rule stays in BuyerController / ThiefController / the scripts they call.
using System.Collections;
using System.Collections.Generic;
using Game;
using NodeCanvas.Framework;
using UnityEngine;

public abstract class AIGraph : MonoBehaviour
{
    public float Speed = 3f;

    // Walks to the point (a missing point is skipped), with the "Walk" clip, then "Idle".
    protected IEnumerator Walk(GameObject point)
    {
        if (point == null) yield break;
        var bb = GetComponent<Blackboard>();
        if (bb != null) bb.GetVariable("_curPoint").value = point;
        var anim = GetComponent<Animation>();
        if (anim != null) anim.Play("Walk");
        while (point != null)
        {
            var to = point.transform.position - transform.position;
            float step = Speed * Time.deltaTime;
            if (to.magnitude <= step) { transform.position = point.transform.position; break; }
            var flat = new Vector3(to.x, 0, to.z);
            if (flat != Vector3.zero) transform.rotation = Quaternion.LookRotation(flat);
            transform.position += to.normalized * step;
            yield return null;
        }
        if (anim != null) anim.Play("Idle");
    }
}

// Buyer: shelf, buying; with goods the cashbox (teller's wait, paying) and the exit; without, another
// shelf, or when none is left the vending machine (if there is one) and the exit.
public class BuyerGraph : AIGraph
{
    IEnumerator Start()
    {
        yield return null;
        var b = GetComponent<BuyerController>();
        while (b.IsShopOpened)
        {
            yield return Walk(b.ShelfPoint);
            b.IsBuying = true;
            b.PlaySomeSounds();
            yield return new WaitForSeconds(b.WaitTime);
            if (b.ShelfPoint == null) break;
            b.StartBuyingProcess();
            b.IsBuying = false;
            if (b.GoodOfPurchase.Count > 0)
            {
                b.IsBought = true;
                b.ShowBox();
                if (b.CashboxPoint == null) break;
                yield return Walk(b.CashboxPoint);
                b.GetCashboxWaitTime();
                yield return new WaitForSeconds(b.CashboxWaitTime);
                b.StartPayingProcess();
                break;
            }
            b.ChooseAnotherShelf();
            if (!b.IsMoveToExit) continue;
            if (b.IsVendingMachineNotNull && b.VendingMachinePoint != null)
            {
                yield return Walk(b.VendingMachinePoint);
                b.PlaySomeSounds();
                yield return new WaitForSeconds(b.WaitTime);
                b.VendingMachineBuying();
            }
            break;
        }
        b.IsMoveToExit = true;
        yield return Walk(b.ExitPoint);
        Destroy(gameObject);
    }
}

// Thief: to the shelf, steals from it when it is not empty (showing the box when he got something), leaves.
public class ThiefGraph : AIGraph
{
    public float StealTime = 3f;

    IEnumerator Start()
    {
        yield return null;
        var t = GetComponent<ThiefController>();
        yield return Walk(t.ShelfPoint);
        yield return new WaitForSeconds(StealTime);
        if (t.ShelfPoint != null && !t.IsShelfEmpty)
        {
            t.StealItemFromShelf();
            if (t.StolenItem != null) t.ShowBox();
        }
        yield return Walk(t.ExitPoint);
        Destroy(gameObject);
    }
}

// Passer-by: walks the Blackboard's "_waypoints" in order; the path's end point removes him.
public class PasserGraph : AIGraph
{
    IEnumerator Start()
    {
        yield return null;
        var points = GetComponent<Blackboard>().GetVariable("_waypoints").value as List<GameObject>;
        if (points == null) yield break;
        foreach (var p in points) yield return Walk(p);
    }
}
