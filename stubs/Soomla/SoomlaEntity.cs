// Stand-in for the Soomla core library (Soomla.SoomlaEntity): the named, id'd base of every store item.
namespace Soomla
{
	/// <summary>
	/// A catalogue entity with a name, description and unique id.
	/// </summary>
	public abstract class SoomlaEntity<T>
	{
		public string Name;
		public string Description;
		protected string _id;

		protected SoomlaEntity(string name, string description, string id)
		{
			Name = name;
			Description = description;
			_id = id;
		}

		public string ID
		{
			get { return _id; }
		}
	}
}
