/*
 * Holds a yes/no dialog's pending choice: RunQuery stores the caller plus a method name and an int
 * for each answer, and each button calls SendMessage on the caller with its pair. Only REVIEW and
 * RESET change the label sprite.
 */
using UnityEngine;
[System.Serializable]
public class Query : MonoBehaviour {
	public static int NONE = 0;
	public static int CREATE = 1;
	public static int SEPARATE = 2;
	public static int TRASH = 3;
	public static int REVIEW = 4;
	public static int RESET = 5;
	private int _query = NONE; 
	public UISprite sprite;
	private UISprite _comment;
	private GameObject _caller;
	private string _yesCallbackMethod;
	private int _yesValue;
	private string _noCallbackMethod;
	private int _noValue;
	public Book book;
	public virtual void  RunQuery ( int query ,   GameObject  caller  , string  yesCbm ,   int  yesVal ,   string  noCbm ,  int  noVal ){
		_query = query;
		_caller = caller;
		_yesCallbackMethod = yesCbm;
		_noCallbackMethod = noCbm;
		_yesValue = yesVal;
		_noValue = noVal;
		if( query == REVIEW ){
			sprite.spriteName ="info_review_str";
		} else if ( query == RESET ){
			sprite.spriteName ="info_retry_str";
		}
	}
	public virtual void  OnClickYes (){
		book.manager.PlayClickSE ();
		// A null method name makes that answer only play the click; RunQuery must run first so
		// that _caller is set.
		if (_yesCallbackMethod != null) {
			_caller.SendMessage( _yesCallbackMethod , _yesValue );	
		}
	}
	public virtual void  OnClickNo (){
		book.manager.PlayClickSE ();
		if (_noCallbackMethod != null) {
			_caller.SendMessage( _noCallbackMethod , _noValue );	
		}
	}
}
