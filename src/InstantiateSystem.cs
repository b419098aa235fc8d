/*
 * Queues objects for instantiation and creates at most one per frame in Update, taking the first
 * entry not yet done. Entry returns the queued Data, so a caller can poll is_instantiate_ and then
 * read obj_.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstantiateSystem : MonoBehaviour {

	[System.Serializable]
	public class Data{
		public string name_ = string.Empty;
		public bool is_instantiate_ = false;
		public Object obj_input_;
		public Object obj_;
	}

	public List<Data> data_list_ = new List<Data>();

	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		foreach(Data data in data_list_){
			if(!data.is_instantiate_){
				data.obj_ = Instantiate(data.obj_input_);
				data.is_instantiate_ = true;
				break;
			}
		}
	}


	public Data Entry(Object in_object)
	{
		Data data = new Data();
		data.name_ = in_object.name;
		data.is_instantiate_ = false;
		data.obj_input_ = in_object;
		data.obj_ = null;
		data_list_.Add(data);

		return data;

	}

	public void Remove(Data in_data)
	{
		// An entry removed before its turn is never instantiated; an already created obj_ is not
		// destroyed here.
		data_list_.Remove(in_data);
	}



}
