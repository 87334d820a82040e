/*
 * Describes one form available to a user: the application, customer and form ids, a name, title
 * and description, a Queryable flag and the name of the table where the form is stored.
 */
using System;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    public class UsersPermissionForms
    {
        public int ApplicationId { get; set; }

        public int CustomerId { get; set; }

        public string Description { get; set; }

        public int FormId { get; set; }

        public string Name { get; set; }

        public bool Queryable { get; set; }

        public string StorageTableName { get; set; }

        public string Title { get; set; }
    }
}
