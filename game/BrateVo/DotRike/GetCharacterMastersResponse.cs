/*
 * Carries an array of CharacterMaster records as a response, readable and writable at index 0 by
 * the generic record layer and registered with TypeRepository by the static constructor. Unlike
 * the other responses shown, it also takes a MasterRepository. SetRepository stores the repository
 * in _masters and then passes it down to the array, so it should be called after Masters is
 * filled. A later Set replaces the array without passing the repository on again.
 */
using GeneratedCommon;
using GeneratedCommon.Collections;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Collections.Immutable;

namespace BrateVo.DotRike
{
    public partial class GetCharacterMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository runs; the private MasterRepository property reads it.
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// Stored by reference, so the array given here is the one that SetRepository later passes
        /// the repository to.
        /// </summary>
        public BrateVo.DotRike.CharacterMaster[] Masters { get; set; }

        public GetCharacterMastersResponse(BrateVo.DotRike.CharacterMaster[] masters = null)
        {
            Masters = masters;
        }



        /// <summary>
        /// Registers the masters array at index 0 and a factory whose instances start with a null
        /// array and no repository.
        /// </summary>
        static GetCharacterMastersResponse()
        {
            TypeRepository.Register(typeof(GetCharacterMastersResponse),
                new ComplexTypeInfo(
                    typeof(GetCharacterMastersResponse),
                    new[] {
                        new RecordFieldInfo(typeof(BrateVo.DotRike.CharacterMaster[]), "masters", 0, false),
                    },
                    -1620591349,
                    new Func<object>(() => new GetCharacterMastersResponse()),
                    null
                )
            ); 
        }

        /// <summary>
        /// Returns the array reference at index 0 and null for every other index.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
                case 0: return Masters;
                default: return null;
            }
        }

        /// <summary>
        /// The array has no numeric form, so every index gives default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {
                default: return default(Number);
            }
        }

        /// <summary>
        /// Replacing the array does not pass the stored repository on, so SetRepository must run
        /// again after this for the new elements to receive it.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch(index)
            {
                case 0: Masters = (BrateVo.DotRike.CharacterMaster[])value; break;
            }
        }

        /// <summary>
        /// The empty switch makes Number writes a no-op.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
            }
        }

        /// <summary>
        /// Private read-only view of _masters; it returns null before SetRepository has been
        /// called.
        /// </summary>
        private MasterRepository MasterRepository
        {
            get { return _masters; }
        }


        /// <summary>
        /// The field is set first and the array afterward, and a null Masters is skipped, so the
        /// call still succeeds on a response that has no masters yet.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if(Masters != null) Masters.SetRepository(repository);
        }
    } // end of class GetCharacterMastersResponse
} // end of namespace BrateVo.DotRike
