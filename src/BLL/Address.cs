/*
 * Runs three SqlHelper queries over the Address table. Read maps each row to an AddressInfo that
 * holds only its id and name. Areas are fetched the same way as schools, as the children of parent
 * 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TuanStu.Model;

namespace TuanStu.BLL
{
    /// <summary>
    /// 地区：ParentId为0的是大区，其余是所属大区的学校
    /// </summary>
    public class Address
    {
        private static AddressInfo Read(IDataRecord r)
        {
            return new AddressInfo { AddressId = Convert.ToInt32(r["AddressId"]), Name = (string)r["Name"] };
        }

        public IList<AddressInfo> GetAreas()
        {
            return GetSchools(0);
        }

        public IList<AddressInfo> GetSchools(int areaId)
        {
            return SqlHelper.Query("SELECT * FROM Address WHERE ParentId = @p0 ORDER BY AddressId", Read, areaId);
        }

        public AddressInfo GetAddress(int addressId)
        {
            // Gives null when no row has that id.
            return SqlHelper.Query("SELECT * FROM Address WHERE AddressId = @p0", Read, addressId).FirstOrDefault();
        }
    }
}
