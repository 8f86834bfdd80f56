/*
 * Returns every shop type ordered by Id, mapping each row inline to a ShopTypeInfo with its id,
 * type name and flag name.
 */
using System;
using System.Collections.Generic;
using TuanStu.Model;

namespace TuanStu.BLL
{
    public class ShopType
    {
        public IList<ShopTypeInfo> GetAllType()
        {
            return SqlHelper.Query("SELECT * FROM ShopType ORDER BY Id",
                r => new ShopTypeInfo { Id = Convert.ToInt32(r["Id"]), TypeName = (string)r["TypeName"], FlagName = (string)r["FlagName"] });
        }
    }
}
