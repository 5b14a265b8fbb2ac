/*
 * Holds one user's internal id, user code and name, set only through the constructor, as
 * UserController.GetUsers fills them.
 */
namespace MasterDataManager.Model
{
    public class User
    {
        public User(int id, string username, string name)
        {
            Id = id;
            Username = username;
            Name = name;
        }

        public int Id { get; private set; }

        public string Username { get; private set; }

        public string Name { get; private set; }
    }
}
