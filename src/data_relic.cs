/*
 * Loads every data_relic_element under Resources/SO/relic into list, which stays null until
 * LoadAll runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class data_relic
{
    public data_relic() {
    }

    public List<data_relic_element> list { get; private set; }

    public void LoadAll()
    {
        this.list = Resources.LoadAll("SO/relic", typeof(data_relic_element)).Cast<data_relic_element>().ToList();
    }
}
