/*
 * A group of ListItem entries; a group's list position i sets its items' indices to i * 10 plus a
 * position.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ListOfList
{
    public List<ListItem> listItems = new List<ListItem>();
}
