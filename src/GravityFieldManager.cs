/*
 * Lazily created static registry of gravity fields and gravity objects. GetGravityObjects returns
 * the live list, so the adds and removes made by GravityObject's Start and OnDestroy show up in
 * the next loop of each field.
 */
using System.Collections.Generic;

public class GravityFieldManager {
	private static GravityFieldManager cachedInstance;

	private List<GravityField> fields;
	private List<GravityObject> objects;
	private GravityFieldManager() {
		fields = new List<GravityField>();
		objects = new List<GravityObject>();
	}

	public static GravityFieldManager instance {
		get {
			// The first access creates the instance, and the static field then keeps it for the
			// rest of the run.
			if (cachedInstance == null) {
				cachedInstance = new GravityFieldManager();
			}
			return cachedInstance;
		}
	}

	public void AddGravityField(GravityField field) {
		fields.Add(field);
	}

	public void RemoveGravityField(GravityField field) {
		fields.Remove(field);
	}

	public void AddGravityObject(GravityObject obj) {
		objects.Add(obj);
	}

	public void RemoveGravityObject(GravityObject obj) {
		objects.Remove(obj);
	}

	public List<GravityObject> GetGravityObjects() {
		return objects;
	}
}
