using System.Collections.Generic;

/// <summary>
/// Plain class rather than a MonoBehaviour, created lazily on first access. Its lists are not tied
/// to any scene object, so entries stay registered until their owners remove them in OnDestroy.
/// </summary>
public class GravityFieldManager {
	private static GravityFieldManager ugly_instance;

	private List<GravityField> fields;
	private List<GravityObject> objects;
	private GravityFieldManager() {
		fields = new List<GravityField>();
		objects = new List<GravityObject>();
	}

	public static GravityFieldManager instance {
		get {
			if (ugly_instance == null) {
				ugly_instance = new GravityFieldManager();
			}
			return ugly_instance;
		}
	}

	public void AddGravityField(GravityField field) {
		instance.fields.Add(field);
	}

	public void RemoveGravityField(GravityField field) {
		instance.fields.Remove(field);
	}

	public void AddGravityObject(GravityObject obj) {
		instance.objects.Add(obj);
	}

	public void RemoveGravityObject(GravityObject obj) {
		instance.objects.Remove(obj);
	}

	/// <summary>
	/// Returns the live list rather than a copy. Adding or removing objects while a caller iterates
	/// it will break that iteration.
	/// </summary>
	public List<GravityObject> GetGravityObjects() {
		return objects;
	}
}
