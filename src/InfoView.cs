/*
 * Button handlers for an info page: each plays the click sound, then opens a store page or returns
 * to the book.
 */
using UnityEngine;
[System.Serializable]
public class InfoView : MonoBehaviour {
	public Book book;
	public virtual void  OnClickAlpaca1 (){
		book.manager.PlayClickSE ();
		Application.OpenURL ("market://details?id=com.example.petgame");
	}
	
	public virtual void  OnClickAlpaca2 (){
		book.manager.PlayClickSE ();
		Application.OpenURL ("market://details?id=com.example.petgame2");
	}
	
	public virtual void  OnClickBack (){
		book.manager.PlayClickSE ();
		book.BackFromInfo ();
	}

}
