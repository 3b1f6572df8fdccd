// Stand-in for the maker's IronBug library (IronBug.Mappers and IronBug.Mappers.Configuration), which is not served:
// only the members that WeltaTra calls, over AutoMapper and the profiles that the start registers.
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace IronBug.Mappers
{
    public static class AutoMapperHelper
    {
        private static IMapper _mapper;

        public static void Configure(params Profile[] profiles)
        {
            _mapper = new MapperConfiguration(cfg => cfg.AddProfiles(profiles)).CreateMapper();
        }

        public static Mapping<TSource> Map<TSource>(TSource source)
        {
            return new Mapping<TSource>(source);
        }

        internal static object Map(object source, Type sourceType, Type destinationType)
        {
            return _mapper.Map(source, sourceType, destinationType);
        }
    }

    public static class MappingExtensions
    {
        public static Mapping<TSource> Map<TSource>(this TSource source)
        {
            return new Mapping<TSource>(source);
        }
    }

    public class Mapping<TSource>
    {
        private readonly TSource _source;

        public Mapping(TSource source)
        {
            _source = source;
        }

        public T To<T>()
        {
            var sourceType = _source?.GetType() ?? typeof(TSource);
            if (typeof(T).IsGenericType && typeof(T).GetGenericTypeDefinition() == typeof(IOrderedEnumerable<>))
            {
                var elementType = typeof(T).GetGenericArguments()[0];
                var list = AutoMapperHelper.Map(_source, sourceType, typeof(List<>).MakeGenericType(elementType));
                return (T)typeof(Mapping<TSource>).GetMethod(nameof(KeepOrder)).MakeGenericMethod(elementType).Invoke(null, new[] { list });
            }

            return (T)AutoMapperHelper.Map(_source, sourceType, typeof(T));
        }

        public static IOrderedEnumerable<T> KeepOrder<T>(IEnumerable<T> items)
        {
            return items.OrderBy(item => 0);
        }
    }
}

namespace IronBug.Mappers.Configuration
{
    public abstract class ExtendedProfile : Profile
    {
        protected ProfileMapping<TSource> Map<TSource>()
        {
            return new ProfileMapping<TSource>(this);
        }
    }

    public class ProfileMapping<TSource>
    {
        private readonly Profile _profile;

        public ProfileMapping(Profile profile)
        {
            _profile = profile;
        }

        public IMappingExpression<TSource, TDestination> To<TDestination>()
        {
            return _profile.CreateMap<TSource, TDestination>();
        }
    }
}
