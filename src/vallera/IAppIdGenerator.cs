namespace vallera
{

	/// <summary>
	/// Interface for Phone Id generator
	/// </summary>
	public interface IAppIdGenerator
	{
		/// <summary>
		/// Creates the unique APP id.
		/// </summary>
		/// <returns>The APP identifier.</returns>
		/// <param name="usingPhoneId">If set to <c>true</c> combines unique id with phone vendor id.</param>
		/// <param name="prefix">Optional prefix for APP id, used only when combining unique id with phone vendor id</param>
		/// <param name="suffix">Optional suffix for APP id, used only when combining unique id with phone vendor id</param>
		string GenerateAppId(bool usingPhoneId = false ,string prefix = null, string suffix = null);

		/// <summary>
		/// Gets the persistent Phone id.
		/// </summary>
		/// <value>The identifier.</value>
		string PhoneId { get; }

		/// <summary>
		/// Gets the phone model.
		/// </summary>
		/// <value>The phone model.</value>
		string PhoneModel { get; }

		/// <summary>
		/// Gets the os version.
		/// </summary>
		/// <value>The os version.</value>
		string OsVersion { get; }

		/// <summary>
		/// Gets the platform.
		/// </summary>
		/// <value>The platform.</value>
		string Platform { get; }

		/// <summary>
		/// Gets the unique id.
		/// </summary>
		/// <value>The unique identifier.</value>
		string GetUniqueId { get; }
	}
}
