/*
 * Shows the global RM value, the current slot's money and a date derived from its day count. Each
 * Draw reloads both records from JsDataManager.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MoneyCtrl : MonoBehaviour {
	

	public JsGlobalInfo G;
	public JsPlayerR PR;
	
	public Text RM;
	public Text ZP;
	public Text DT;
	
	public GameObject rm;
	public GameObject zp;
	public GameObject dt;

	public void Start () {
	}	
    /// <summary>
    /// Redraws only when showing, so hiding skips the reload.
    /// </summary>
    public void Active(bool t)
    {
        rm.SetActive(t);
        zp.SetActive(t);
        dt.SetActive(t);

        if (t)
            Draw();
    }
	public void Draw()
	{
		G = JsDataManager.LoadGlobalInfo();
		PR = JsDataManager.LoadPlayerR(G.UsingSlot);
					
		RM.text = G.RM.ToString();
		ZP.text = PR.Money.ToString();
		
		string[] date = JsDataManager.CalcDate(PR.Day);
		DT.text = date[0] + "/" + date[1];
	}
	
	public void Main()
	{

	}
}
