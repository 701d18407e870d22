/*
 * Item kinds with fixed values; Root is -1 and Invalid is -2.
 */
using System;
using System.Collections.Generic;

namespace CalreMex.EvneRo.Common.Entities
{
    public enum DataItemType
    {
        Root = -1,
        List = 0,
        Form = 1,
        Object = 2,
        Document = 3,
        Invalid = -2
    }
}
