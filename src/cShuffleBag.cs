/*
 * Hands out elements in random order without repeats, like drawing from a bag. Each GetNext
 * performs one step of a Fisher-Yates shuffle: it swaps a random unreturned element to the cursor
 * and moves the cursor down. Once every element has been drawn, the bag refills, and HasFinished
 * stays true until Clear.
 */
using System.Collections.Generic;
using System;

public class cShuffleBag<T>
{
	int m_Cursor; //Current position
	List<T> m_Elements = new List<T>(); //List of all the elements
	System.Random m_Random;

	//bool to see if we ahve gone through all the options
	bool m_bFinished = false;

	/// <summary>
	/// Initializes a new instance of the <see cref="cShuffleBag`1"/> class.
	/// </summary>
	public cShuffleBag() {
        // The seed comes from the current time as text, so bags created while that text is
        // unchanged produce the same sequence.
        m_Random = new System.Random(DateTime.Now.ToString().GetHashCode());
	}

	/// <summary>
	/// Add the specified object to the bag.
	/// </summary>
	/// <param name="value">Value.</param>
	public void Add( T value ) {
		// Adding restarts the round, so elements already drawn can come up again.
		m_Elements.Add( value );
		m_Cursor = m_Elements.Count - 1; //Cursor is always the last element.
	}

	/// <summary>
	/// Add the specified object the specified number of times.
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="count">Count.</param>
	public void Add( T value, int count ) {
		while ( count-- > 0 ) {
			m_Elements.Add( value );
		}
		m_Cursor = m_Elements.Count - 1; //Cursor is always the last element.
	}

    /// <summary>
    /// Get the specified object.
    /// <param name="note">this will reset to the first direct value once all the options have been done</param>
    /// </summary>
    public T GetNext() {
		if ( m_Elements.Count == 0 ) {
			return default(T);
		}

		// When Cursor is less than 1 we shuffled it all.
		if ( m_Cursor < 1 ) {
			// return the last
			m_bFinished = true;
			
			// For example, with three elements the first two calls draw from indices 0-2 and then
			// 0-1. The third call returns index 0 and puts the cursor back at 2. A one-element bag
			// always takes this path.
			m_Cursor = m_Elements.Count - 1; //Moves the cursor to the last possition
			return m_Elements[0];
		}

		//Get the possition of the element that we are swapping
		int rand = m_Random.Next( 0, m_Cursor + 1 );

		T value = m_Elements[rand]; //Save the value that are replacing

		//Place the other element to this possition
		m_Elements[rand] = m_Elements[m_Cursor];
		m_Elements[m_Cursor] = value; //Place the swaped value

		m_Cursor--; //Move the cursor to the element that we havent shuffled

		return value; //Return the shuffled element
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear() {
		m_Elements.Clear();
		m_Cursor = 0;
		m_bFinished = false;
	}

    public bool HasFinished() {
		return m_bFinished;
	}

    public int GetNumberOfElements() {
        return m_Elements.Count;
    }
}
