/*
 * Reads and writes the ItemType table through SqlHelper. Read sets Id after construction because
 * the ItemTypeInfo constructor takes only a name and a belongs value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TuanStu.Model;

namespace TuanStu.BLL
{
    /// <summary>
    /// 商品类型
    /// </summary>
    public class ItemType
    {
        private static ItemTypeInfo Read(IDataRecord r)
        {
            return new ItemTypeInfo((string)r["Name"], (string)r["Belongs"]) { Id = Convert.ToInt32(r["Id"]) };
        }

        //没有则为null
        public ItemTypeInfo GetItemType(int id)
        {
            // Gives null when no row has that id.
            return SqlHelper.Query("SELECT * FROM ItemType WHERE Id = @p0", Read, id).FirstOrDefault();
        }

        //belongs为商家类型的FlagName
        public IList<ItemTypeInfo> GetTypesByBelongs(string belongs)
        {
            return SqlHelper.Query("SELECT * FROM ItemType WHERE Belongs = @p0 ORDER BY Id", Read, belongs);
        }

        //返回新类型的id
        public int AddType(ItemTypeInfo type)
        {
            // The id comes from last_insert_rowid, run in the same command and on the same
            // connection as the insert.
            return SqlHelper.Scalar("INSERT INTO ItemType (Name, Belongs) VALUES (@p0, @p1); SELECT last_insert_rowid();", type.Name, type.Belongs);
        }

        //返回修改的行数
        public int ChangeType(ItemTypeInfo type)
        {
            // Only Name is updated; Belongs keeps its stored value, so an item type cannot be
            // moved to another shop type here.
            return SqlHelper.Execute("UPDATE ItemType SET Name = @p1 WHERE Id = @p0", type.Id, type.Name);
        }
    }
}
