using UnityEngine;

/// <summary>
/// Simple semaphore implementation.
/// </summary>
public class Semaphore {
	/// <summary>
	/// Counts the items currently held; P raises it only while it is below AllowedItems.
	/// </summary>
	private int currentItems;
	
	public Semaphore() {
	}
	
	/// <summary>
	/// With the default of 0, P never succeeds.
	/// </summary>
	public int AllowedItems { get; set; }
	
	/// <summary>
	/// Performs a semaphore acquire operation (P). If the current number of items is less than the allowed amount, an item is taken and the method returns true. Else, it returns false.
	/// </summary>
	/// <returns>True if an item was acquired; false otherwise.</returns>
	public bool P() {
		if (currentItems < AllowedItems) {
			currentItems++;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Performs a semaphore release operation (V).
	/// </summary>
	public void V() {
		if (currentItems <= 0) {
			throw new System.Exception("Negative number of items in semaphore!");
		}
		currentItems--;
	}
	
	/// <summary>
	/// Resets the number of items currently in semaphore.
	/// </summary>
	public void reset() {
		currentItems = 0;
	}
}
