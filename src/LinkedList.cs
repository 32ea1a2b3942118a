/*
 * Start demonstrates reference semantics with LinkedList. It builds four VNodes and mutates them
 * in place, then puts two of the same objects into a second list. Setting a value through the
 * second list shows up when the first list is printed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Generics : MonoBehaviour
{
    private LinkedList<VNodes> vList,mList;
    
	// Use this for initialization
    void Start()
    {
		
        int[,] k = new int[2,2];
        k[0,0] = 5;
        // Length counts every element of the 2x2 array, so this prints 4.
        print(k.Length);
        print (k[0,0]);
        vList = new LinkedList<VNodes>();
        mList = new LinkedList<VNodes>();
        vList.AddLast (new VNodes (1, "a"));
        vList.AddLast (new VNodes (2, "b"));
        vList.AddLast (new VNodes (3, "c"));
        vList.AddLast (new VNodes (4, "d"));
        foreach (VNodes itr in vList) {
            itr.iVal += 10;
            // String plus int concatenates, so "a" becomes "a10".
            itr.sVal += 10;
        }
        foreach (VNodes go in vList) {
            print ("i= " + go.iVal + " s= " + go.sVal);
        } mList.AddLast (vList.Last.Value);
        mList.AddLast (vList.First.Value);
        // mList.First is vList's last node ("d", iVal 14), so the next printout shows it as 500.
        mList.First.Value.iVal = 500;
        foreach (VNodes go in vList) {
            print ("i= " + go.iVal + " s= " + go.sVal);
        }
    }

	// Update is called once per frame
    void Update()
    {

    }
}
/// <summary>
/// VNodes is a class, so both lists hold the same instances rather than copies.
/// </summary>
public class VNodes
{
    public int iVal;
    public string sVal;
    public VNodes(int i, string s)
    {
        iVal = i;   
        sVal = s;
    }
}
